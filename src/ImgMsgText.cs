/*
 * Shows an image and a message; Init also stores an optional sound for PopSound.
 */
using UnityEngine;
using UnityEngine.UI;

public class ImgMsgText : MonoBehaviour
{
	public Image img;
	public Text msgText;
	string popSound;

	public void PopSound()
	{
		// An empty sound name means silence.
		if(!string.IsNullOrEmpty(popSound))
		{
			DCUtility.soundPopAtOrigin(popSound, false);
		}
	}

	public void Init(Sprite spr, string msg, string soundName = "")
	{
		img.sprite = spr;
		msgText.text = msg;
		popSound = soundName;
	}
}
