/*
 * Shows one upgradeable item's state on a button: the tab for locked, upgradable or maxed, icon
 * tint, name, level, current effect, next gain and the cost of the next level. Every value is read
 * again from the saved level each time SetDisplay runs.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class CannonKingVCatButton : CannonKingButton{
    public override void SetDisplay() {
        UserData ud = DataClass.Instance.userData;
        int lev = ud.GetCannonKingLev (ckd.id);
        if (lev == 0) {
            // Tab 0 is for level 0, tab 2 for maxed and tab 1 for every level in between.
            buttonTab.TabSelect (0);
        }
        else if (lev >= ckd.maxLevel) {
            buttonTab.TabSelect (2);
        }
        else {
            buttonTab.TabSelect (1);
        }

        for (int i = 0; i < iconAnchor.childCount; i++) {
            if (lev == 0) {
                // At level 0 each child icon is tinted solid black.
                iconAnchor.GetChild (i).GetComponent<Image> ().color = new Vector4 (0, 0, 0, 1);
            }
            else {
                iconAnchor.GetChild (i).GetComponent<Image> ().color = new Vector4 (1, 1, 1, 1);
            }
        }

        cNameText.text = string.Format("{0} <color=yellow>LV {1}(MAX {2})</color>",Localization.Get(ckd.name), lev, ckd.maxLevel);
        cDescText.text = Localization.Get(ckd.desc);
        sNameText.text = Localization.Get(ckd.sName);
        // The localized skill text is a format string whose first slot is filled with the amount
        // at the current level.
        sDescText.text = string.Format(Localization.Get(ckd.sDesc), ckd.GetLevelToAmount(lev));

        // Once the item is owned, the line shows the gain of one more level. At level 0 it shows
        // the localized "make" text instead.
        nextText.text = (lev > 0) ? string.Format("+{0}{1}", ckd.increase, ckd.unit) : Localization.Get("make");

        for (int i = 0; i < cost.Length; i++) {
            // Every cost display gets the same price, the cost of going up from the current level.
            cost [i].CostDouble = ckd.Cost (lev);
        }
        UpdateUpgradableMark();
    }
}
