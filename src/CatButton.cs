/*
 * Drives one upgrade button whose level is stored in the user's catLevel table, keyed by the item
 * id. Init makes sure the entry exists (starting at 0), draws the button, and hides it while a
 * prerequisite item is below its max level. Each level-up spends coins, redraws, and, once this
 * item reaches max, re-shows whichever button registered itself as waiting on it.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class CatButton : MonoBehaviour {
    public string catID;
    public string upgradeType;
    public GameObject nextActiveObj;
    public Image icon;
    public Text name;
    public Text desc;
    public Text nextEf;
    public Text needCoin;
    public Text needCoin2;
    public GameObject activeBtn;
    public GameObject getBtn;

    /// <summary>
    /// Static data for catID, looked up from CatData.dict in Init. Every other method needs Init to
    /// have run first.
    /// </summary>
    private CatData cd;

    void Start () {
        Init (catID);
    }

    void Update () {
    }

    public void Init(string id) {
        cd = CatData.dict [id];

        // A missing entry is added as level 0, so later reads by cd.id cannot miss.
        if (!DataClass.Instance.userData.catLevel.ContainsKey (id)) {
            DataClass.Instance.userData.catLevel.Add (id, 0);
        }

        SetDisplay ((int)DataClass.Instance.userData.catLevel[cd.id]);
        PrevActive ();
    }

    public void ButtonAct_LevelUp() {
        // One level per press, paid with the coins the button shows; nothing at maxLevel.
        int lv = (int)DataClass.Instance.userData.catLevel [cd.id];
        if (lv >= cd.maxLevel || !DataClass.Instance.userData.ConsumeCost (new DCDoubleCost (DCCostType.coin, cd.GetNextCoin (lv)))) {
            return;
        }
        DataClass.Instance.userData.catLevel [cd.id] += 1;
        // Keeps the stored level at most maxLevel after the increment.
        if ((int)DataClass.Instance.userData.catLevel [cd.id] > cd.maxLevel) {
            DataClass.Instance.userData.catLevel [cd.id]=cd.maxLevel;
        }
        SetDisplay ((int)DataClass.Instance.userData.catLevel[cd.id]);
        NextActive ();

    }

    void SetDisplay(int lv) {
        icon.sprite = cd.icon;
        // Overwrites the public upgradeType field on every redraw with the unit text for
        // cd.unitType. An empty unit selects the one-time "entry" layout below.
        upgradeType =GetUnit();

        //no effect object
        if (string.IsNullOrEmpty(upgradeType)) {
            name.text = string.Format (Localization.Get (cd.name), cd.startAmount);
            // With the description hidden, the name is moved to y = 0 in its parent so it sits
            // alone on the row.
            name.transform.localPosition = new Vector3 (name.transform.localPosition.x, 0f, name.transform.localPosition.z);
            desc.gameObject.SetActive (false);
            icon.color = new Vector4 (1, 1, 1f, 1f);
            activeBtn.SetActive (false);
            getBtn.SetActive (true);
            nextEf.text = Localization.Get ("entry");
            needCoin.text = cd.GetNextCoin (lv).SizedString();
            return;
        }


        name.text = string.Format ("{0} LV {1}(Max{2})", Localization.Get (cd.name), lv, cd.maxLevel);
        desc.text = string.Format ("{0} +{1}" + upgradeType, Localization.Get(cd.desc), cd.GetLevelToEfficient (lv));

        if (lv == 0) {
            // At level 0 the icon is dimmed to 0.3 grey, and the price shows on the activate
            // button's own text (needCoin2).
            icon.color = new Vector4 (0.3f, 0.3f, 0.3f, 1f);
            activeBtn.SetActive (true);
            getBtn.SetActive (false);
            needCoin2.text = cd.GetNextCoin (lv).SizedString();
        }
        else {
            icon.color = new Vector4 (1, 1, 1f, 1f);
            activeBtn.SetActive (false);
            getBtn.SetActive (true);
            nextEf.text = string.Format ("+{0}"+upgradeType, cd.GetNextEfficient (lv));
            needCoin.text = cd.GetNextCoin (lv).SizedString();

        }
    }

    /// <summary>
    /// When the item has a prerequisite (activeID), this button stays hidden until the prerequisite
    /// is maxed. It also hides when the prerequisite has no stored level at all.
    /// </summary>
    void PrevActive() {
        if (!string.IsNullOrEmpty (cd.activeID)) {
            if (!DataClass.Instance.userData.catLevel.ContainsKey (cd.activeID)) {
                this.gameObject.SetActive (false);
                return;
            }

            CatData parent = CatData.dict [cd.activeID];

            if (DataClass.Instance.userData.catLevel [cd.activeID] < parent.maxLevel) {
                // Registers this object on the shared prerequisite data, so that button's
                // NextActive can show this one later.
                parent.nextActiveObj = this.gameObject;
                this.gameObject.SetActive (false);
            }
        }
    }

    void NextActive() {
        // Runs after a level-up, so the waiting button appears as soon as this item reaches max.
        if (DataClass.Instance.userData.catLevel [cd.id] >= cd.maxLevel && cd.nextActiveObj != null) {
            cd.nextActiveObj.SetActive (true);
        }
    }

    string GetUnit() {
        switch (cd.unitType) {
            case DCUnitType.perSec:
                return "/초";            
            case DCUnitType.percent:
                return "%";
            
            default:
                return string.Empty;
        }
    }
}
