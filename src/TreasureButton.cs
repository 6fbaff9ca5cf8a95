using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Treasure row: icon, name with level, effect and the cost of the next level. The upgradable mark
/// shows while that cost is affordable; TreasureMenuManager refreshes it when the gems change.
/// </summary>
public class TreasureButton : MonoBehaviour {
	public Image icon;
	public Text nameText, descText;
	public DCCostControl costControl;
	public GameObject upgradableMark;

	private TreasureData td;

	public void Init(TreasureData data) {
		td = data;
		SetDisplay();
	}

	public void UpdateUpgradableMark() {
		UserData ud = DataClass.Instance.userData;
		if (td == null || ud.treasureLevel.ContainsKey(td.id) == false)
			return;
		int lev = (int)ud.treasureLevel[td.id];
		upgradableMark.SetActive( lev < td.maxLevel && ud.IsExistCost( td.Cost( lev ) ) );
	}

	void SetDisplay() {
		int lev = (int)DataClass.Instance.userData.treasureLevel[td.id];
		icon.sprite = td.icon;
		nameText.text = string.Format("{0} <color=yellow>LV {1}</color>", Localization.Get(td.name), lev);
		descText.text = string.Format("{0} {1}", Localization.Get(td.desc), td.GetLevelToAmount(lev));
		costControl.CostDouble = td.Cost(lev);

		UpdateUpgradableMark();
	}
}
