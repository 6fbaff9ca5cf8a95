/*
 * Holds the text label of one pooled message; UIMsg writes the message into it after each spawn.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIMsgSlot : MonoBehaviour
{
    public Text msgText;



    public void Init(string message)
    {
        this.msgText.text = message;
    }
}
