/*
 * On enable, fills endText from the localized defenseEndDesc format with 300 inserted.
 */
using UnityEngine;
using UnityEngine.UI;

public class DefenseFinalUI : MonoBehaviour {

	public Text endText;

	private void OnEnable(){
		endText.text = string.Format(Localization.Get ("defenseEndDesc"),300);
	}
	
}
