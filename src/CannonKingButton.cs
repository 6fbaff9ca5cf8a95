using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Base row of a cannon king: shows its CannonKingData each time it is enabled. The mark shows
/// while the king is below max level and the next level is affordable.
/// </summary>
public class CannonKingButton : MonoBehaviour {
    public CannonKingData ckd;
    public DCTab buttonTab;
    public Transform iconAnchor;
    public Text cNameText, cDescText, sNameText, sDescText, nextText;
    public DCCostControl[] cost = new DCCostControl[0];
    public GameObject upgradableMark;

    void OnEnable() {
        if (!StartFlag.isStart || DataClass.Instance == null || ckd == null)
            return;
        SetDisplay();
    }

    public virtual void SetDisplay() {
        cNameText.text = Localization.Get(ckd.name);
        cDescText.text = Localization.Get(ckd.desc);
        UpdateUpgradableMark();
    }

    public void UpdateUpgradableMark() {
        UserData ud = DataClass.Instance.userData;
        int lev = ud.GetCannonKingLev(ckd.id);
        upgradableMark.SetActive(lev < ckd.maxLevel && ud.IsExistCost(ckd.Cost(lev)));
    }
}
