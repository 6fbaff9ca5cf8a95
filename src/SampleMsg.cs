/*
 * Pops an OK or No message through UIMsg, placed against this object's own rect, depending on
 * isOk.
 */
using UnityEngine;

public class SampleMsg : MonoBehaviour
{


    public bool isOk;

    public void ButtonAct_Self()
    {
        if(isOk)
        {
            UIMsg.Instance.PopOkMsg("OKOK", this.transform as RectTransform);
        }
        else
        {
            UIMsg.Instance.PopNoMsg("NoNo", this.transform as RectTransform);
        }
    }
}
