/*
 * Shows a town level-up notice, with type choosing the tab in both tab sets.
 */
using UnityEngine;
using UnityEngine.UI;


public class MsgTownLvUp : MonoBehaviour
{
	public DCTab nameTab;
	public DCTab imageTab;
	public Text levelupText;

	public void PopSound()
	{
		DCUtility.soundPopAtOrigin("levelUp", false);
	}

	public void Init(int type, int level)
	{
		nameTab.TabSelect(type);
		imageTab.TabSelect(type);
		// Shown level is one higher, e.g. level 2 shows "Lv3".
		levelupText.text = string.Format("Lv{0}", level + 1);
	}
}
