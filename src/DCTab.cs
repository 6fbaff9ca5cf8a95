using UnityEngine;

/// <summary>
/// Multi-state widget: each child object is one variant. TabSelect(i) shows child i and hides the
/// others; an index with no child hides them all.
/// </summary>
public class DCTab : MonoBehaviour
{
    public void TabSelect(int index)
    {
        for(int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(i == index);
        }
    }
}
