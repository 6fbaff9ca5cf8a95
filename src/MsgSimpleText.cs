/*
 * Shows a text message; Init stores an optional sound that PopSound plays only if it is non-empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class MsgSimpleText : MonoBehaviour
{
	public Text msgText;
	string popSound;
	
	public void PopSound()
	{
		if(!string.IsNullOrEmpty(popSound))
		{
			DCUtility.soundPopAtOrigin(popSound, false);
		}
	}

	public void Init(string msg, string soundName = "")
	{
		msgText.text = msg;
		popSound = soundName;
	}
}
