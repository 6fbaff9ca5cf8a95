using System.Collections;
using UnityEngine;

/// <summary>
/// Shows toast messages: each one is a MsgSimpleText instanced under the UI anchor, removed after
/// showTime seconds (0 keeps it).
/// </summary>
public class ToasterMessage : MonoBehaviour
{
    public static ToasterMessage Instance;

    public GameObject msgPrefab;
    public float showTime = 2f;

    Transform uiAnchor;

    void Awake()
    {
        Instance = this;
    }

    public void SetSimpleMessage(string msg, string sound)
    {
        if (uiAnchor == null)
            uiAnchor = GameObject.FindGameObjectWithTag("UIAnchor").transform;

        GameObject obj = Instantiate(msgPrefab, uiAnchor);
        obj.transform.localScale = Vector3.one;
        obj.GetComponent<MsgSimpleText>().Init(msg, sound);

        if (showTime > 0)
            StartCoroutine(RemoveLater(obj));
    }

    IEnumerator RemoveLater(GameObject obj)
    {
        yield return new WaitForSeconds(showTime);
        if (obj != null)
            Destroy(obj);
    }
}
