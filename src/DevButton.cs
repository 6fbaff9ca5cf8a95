/*
 * Controls one development upgrade button whose level lives in the user's devLevel table. Init or
 * OnEnable draws it and hides it behind a prerequisite, the same way PrevActive and NextActive
 * chain buttons through the shared DevData. A tap levels up once. Holding it starts repeated
 * level-ups from FixedUpdate, and the isCheck flag ties ButtonAct_Down, ButtonAct_Up and
 * ButtonAct_Exit together. Every refused or impossible level-up calls ButtonAct_Exit, which ends
 * the hold. The item with id "dev001" also shows a pointer prefab, driven by the user's
 * tipSubCount event.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class DevButton : MonoBehaviour {
    public DCTab interactTab;
    public Image icon;
    public Text nameText;
    public Text descText;
    public Text nextText;
    public Text costText;
    public Image costType;
    public GameObject upgradableMark;
    /// <summary>
    /// True between ButtonAct_Down and either ButtonAct_Up or ButtonAct_Exit. FixedUpdate adds to
    /// delayBtn only while this is set.
    /// </summary>
    bool isCheck;
    float delayBtn;

    DevData dd;
    /// <summary>
    /// Time of the last successful level-up, used to count level-ups that come within 0.5 s of each
    /// other.
    /// </summary>
    float lastDevTime;
    int repeatDevCount;

    GameObject fingerObj;

    private void OnEnable() {
        // Before Init runs there is no data, so enabling does nothing. Init does the same setup
        // itself.
        if (dd == null) {
            return;
        }

        // Clears the rapid-press count so that presses from an earlier visit do not count.
        lastDevTime = 0f;
        repeatDevCount = 0;

        if (dd.id == "dev001") {
            DataClass.Instance.userData.OnTipSubCountChange.OnAction += UpdateTip;
            UpdateTip (DataClass.Instance.userData.tipSubCount);
        }

        SetDisplay ();
        PrevActive ();
    }

    void OnDisable() {
        if (dd != null && dd.id == "dev001") {
            DataClass.Instance.userData.OnTipSubCountChange.OnAction -= UpdateTip;
            // The pointer is a child of this button and is only removed here and in UpdateTip.
            if (fingerObj != null) {
                GameObject.Destroy (fingerObj);
            }
        }
        // Ends any hold in progress, so a disabled button cannot keep levelling from FixedUpdate
        // once re-enabled.
        ButtonAct_Exit ();
    }

    void OnLocalize() {
        SetDisplay ();
    }

    void UpdateTip(int count) {
        // The pointer is shown only while the count is exactly 1 and is placed at (164, 10) in
        // this button's local space. Any other count removes it.
        if (count == 1 && fingerObj==null) {
            fingerObj = PrefabProvider.Instance.InstancePrefab ("tipFinger", null, this.gameObject);
            fingerObj.transform.localPosition = new Vector3 (164, 10);
        }
        else if (count != 1 && fingerObj != null) {
            GameObject.Destroy (fingerObj);
        }
    }

    public void UpdateUpgradableMark() {
        UserData ud = DataClass.Instance.userData;
        if (ud.questLevel == null || !ud.devLevel.ContainsKey (dd.id)) {
            return;
        }

        // The mark shows only when the item is below max and the user can afford the cost of the
        // current level.
        upgradableMark.SetActive (ud.devLevel [dd.id] < dd.maxLevel &&
        DataClass.Instance.userData.IsExistCost(dd.Cost(ud.devLevel [dd.id])));
    }

    /// <summary>
    /// While the button is held, after 1.2 s it levels up once per physics step, and after 5 s it
    /// tries up to 111 levels per step. A refused level-up ends the hold.
    /// </summary>
    void FixedUpdate() {
        if (isCheck) {
            // In FixedUpdate, Unity's Time.deltaTime returns the fixed step length, so delayBtn
            // counts held seconds.
            delayBtn += Time.deltaTime;
            if (delayBtn > 5f) {
                ButtonAct_FastGet (111);
            }
            else if (delayBtn > 1.2f) {
                ButtonAct_Get ();
            }          
        }
    }

    public void Init(DevData data) {
        dd = data;

        if (dd.id == "dev001") {
            DataClass.Instance.userData.OnTipSubCountChange.OnAction += UpdateTip;

            UpdateTip (DataClass.Instance.userData.tipSubCount);
        }

        SetDisplay ();
        PrevActive ();
    }

    void SetDisplay() {
        UserData ud = DataClass.Instance.userData;
        string unit = DCConst.GetUnit (dd.effectType);

        icon.sprite = dd.icon;
        // The level and amount shown are read from ud.devLevel[dd.id]. The cost icon is looked up
        // by the cost type's name.
        nameText.text = string.Format("{0} <color=yellow>LV {1}</color>(Max{2})",Localization.Get (dd.name), ud.devLevel [dd.id], dd.maxLevel);
        nextText.text = string.Format ("{0}{1}", dd.GetLevelToIncrease (ud.devLevel [dd.id]).SizedString(), unit);
        costText.text = dd.GetCost (ud.devLevel [dd.id]).SizedString();
        costType.sprite = SpriteProvider.Instance.GetSprite (dd.cost.type.ToString());
        descText.text = string.Format ("{0} {1}{2}",Localization.Get (dd.desc), dd.GetLevelToAmount (ud.devLevel [dd.id]).SizedString(), unit);

        // Level 0 dims the icon to 0.3 grey.
        if (ud.devLevel [dd.id]==0) {
            icon.color=new Vector4(0.3f,0.3f,0.3f,1f);
        }
        else {
            icon.color=new Vector4(1,1,1,1f);
        }

        if (ud.devLevel [dd.id] >= dd.maxLevel) {
            // At max, any hold is ended and tab 1 is shown in place of the buy tab (0).
            ButtonAct_Exit ();
            interactTab.TabSelect (1);
        } else {
            interactTab.TabSelect (0);
        }
            

        UpdateUpgradableMark ();
    }

    void PrevActive() {
        // With a prerequisite set, this button is hidden until the prerequisite is maxed. It is
        // also hidden when the prerequisite has no stored level.
        if (!string.IsNullOrEmpty (dd.activeID)) {
            UserData ud = DataClass.Instance.userData;
            if (!ud.devLevel.ContainsKey (dd.activeID)) {
                this.gameObject.SetActive (false);
                return;
            }

            DevData parent = DevData.dict [dd.activeID];

            if (ud.devLevel [dd.activeID] < parent.maxLevel) {
                // Stored on the shared DevData, so the prerequisite's NextActive re-enables this
                // object once that item reaches max.
                parent.nextActiveObj = this.gameObject;
                this.gameObject.SetActive (false);
            }
        }
    }

    void NextActive() {
        UserData ud = DataClass.Instance.userData;
        if (ud.devLevel [dd.id] >= dd.maxLevel && dd.nextActiveObj != null) {
            dd.nextActiveObj.SetActive (true);
        }
    }

    /// <summary>
    /// Checks run in a fixed order (max level, then the tip rule, then cost), and any refusal ends
    /// a hold. Cost is spent before DevLevelup, so a failed payment leaves the level unchanged.
    /// </summary>
    public void ButtonAct_Get() {
        UserData ud = DataClass.Instance.userData;

        int lev = ud.devLevel [dd.id];
        //Check already max
        if (lev >= dd.maxLevel) {
            UIMsg.Instance.PopNoMsg (Localization.Get("maxLev"), transform as RectTransform);
            ButtonAct_Exit ();
            return;
        }

        //Check rtv tip
        if (dd.id!="dev001" &&  ud.tipCount <= 1) {
            UIMsg.Instance.PopNoMsg (Localization.Get("cardboard"), transform as RectTransform);
            ButtonAct_Exit ();
            return;
        }

        //Check cost
        if (ud.ConsumeCost (dd.Cost (lev))) {
            ud.DevLevelup (dd.id, dd.GetEffectType (), 1);
            SetDisplay ();
            NextActive ();
            // After the level changes, the display, unlock chain, boost state and, for
            // albaRewardPer, the coin generator are brought up to date.
            BoostState.MakeState (dd.effectType);
            DCUtility.soundPopAtOrigin ("levelUp");
            UIMsg.Instance.PopOkMsg (Localization.Get("levup"), transform as RectTransform);

            if (dd.effectType == DCEffectType.albaRewardPer) {
                CoinGenerator.Instance.Refresh ();
            }

            //repeate dev tip
            if (Time.time < lastDevTime + 0.5f) {
                repeatDevCount++;
            }
            else {
                repeatDevCount = 0;
            }

            // The dialog appears once per user, because the flag is set before it opens and is
            // then no longer below 0.
            if (repeatDevCount >= 5 && ud.GetFlag ("RepeatDevTip") < 0) {
                ud.SetFlag ("RepeatDevTip", 1);
                Dialogue dlg = PrefabProvider.Instance.InstancePrefab ("dlg", null, "UIAnchor").GetComponent<Dialogue> ();
                dlg.Init (Localization.Get("continuousTip"), null, Localization.Get("continuousTipCon"), null, Localization.Get("ok"), null);
                repeatDevCount = 0;
            }

            lastDevTime = Time.time;

            if (RankUI.Instance != null) {
                // Rank slot 0 shows the total level across all development items.
                RankUI.Instance.DisplayRank (0, DataClass.Instance.GetDevTotalLevel ());
            }
        } else {
            DCUtility.soundPopAtOrigin ("error");
            UIMsg.Instance.PopNoMsg (Localization.Get("lowCost"), transform as RectTransform);
            ButtonAct_Exit ();
        }
    }

    /// <summary>
    /// Tries to buy speed levels in one payment. If that fails, it falls back to a single level,
    /// and only when both fail does it report low cost and end the hold.
    /// </summary>
    public void ButtonAct_FastGet(int speed) {
        UserData ud = DataClass.Instance.userData;

        int lev = ud.devLevel [dd.id];
        //Check already max
        if (lev >= dd.maxLevel) {
            UIMsg.Instance.PopNoMsg (Localization.Get ("maxLev"), transform as RectTransform);
            ButtonAct_Exit ();
            return;
        }

        // Caps the batch at the levels left. For example, level 95 with max 100 and speed 111
        // becomes a batch of 5.
        if (lev + speed > dd.maxLevel) {
            speed = dd.maxLevel - lev;
        }

        //Check rtv tip        
        if (dd.id!="dev001" && ud.tipCount <= 1) {
            UIMsg.Instance.PopNoMsg (Localization.Get ("cardboard"), transform as RectTransform);
            ButtonAct_Exit ();
            return;
        }

        //Check cost
        if (ud.ConsumeCost (dd.SpeedCost (lev, speed))) {
            ud.DevLevelup (dd.id, dd.GetEffectType (), speed);
            SetDisplay ();
            NextActive ();
            BoostState.MakeState (dd.effectType);
            DCUtility.soundPopAtOrigin ("levelUp");
            UIMsg.Instance.PopOkMsg (Localization.Get("levup"), transform as RectTransform);

            if (dd.effectType == DCEffectType.albaRewardPer) {
                CoinGenerator.Instance.Refresh ();
            }

            //repeate dev tip
            if (Time.time < lastDevTime + 0.5f) {
                repeatDevCount++;
            }
            else {
                repeatDevCount = 0;
            }

            if (repeatDevCount >= 5 && ud.GetFlag ("RepeatDevTip") < 0) {
                ud.SetFlag ("RepeatDevTip", 1);
                Dialogue dlg = PrefabProvider.Instance.InstancePrefab ("dlg", null, "UIAnchor").GetComponent<Dialogue> ();
                dlg.Init (Localization.Get("continuousTip"), null, Localization.Get("continuousTipCon"), null, Localization.Get("ok"), null);
                repeatDevCount = 0;
            }

            lastDevTime = Time.time;
        } else if(ud.ConsumeCost (dd.SpeedCost (lev, 1))) {
            ud.DevLevelup (dd.id, dd.GetEffectType (), 1);
            SetDisplay ();
            NextActive ();
            BoostState.MakeState (dd.effectType);
            DCUtility.soundPopAtOrigin ("levelUp");
            UIMsg.Instance.PopOkMsg (Localization.Get("levup"), transform as RectTransform);

            if (dd.effectType == DCEffectType.albaRewardPer) {
                CoinGenerator.Instance.Refresh ();
            }

            //repeate dev tip
            if (Time.time < lastDevTime + 0.5f) {
                repeatDevCount++;
            }
            else {
                repeatDevCount = 0;
            }

            if (repeatDevCount >= 5 && ud.GetFlag ("RepeatDevTip") < 0) {
                ud.SetFlag ("RepeatDevTip", 1);
                Dialogue dlg = PrefabProvider.Instance.InstancePrefab ("dlg", null, "UIAnchor").GetComponent<Dialogue> ();
                dlg.Init (Localization.Get("continuousTip"), null, Localization.Get("continuousTipCon"), null, Localization.Get("ok"), null);
                repeatDevCount = 0;
            }

            lastDevTime = Time.time;
        }
        else {
            DCUtility.soundPopAtOrigin ("error");
            UIMsg.Instance.PopNoMsg (Localization.Get("lowCost"), transform as RectTransform);
            ButtonAct_Exit ();
        }
    }

    public void ButtonAct_Down() {
        isCheck = true;
        // Restarts the hold timer, so the repeat thresholds of 1.2 s and 5 s count from this
        // press.
        delayBtn = 0;
    }

    public void ButtonAct_Up() {
        // If the hold was already ended by ButtonAct_Exit (refusal, max or disable), releasing
        // does not level up again.
        if (!isCheck) {
            return;
        }

        isCheck = false;
        // A plain tap gets its single level-up here on release.
        ButtonAct_Get ();
    }

    public void ButtonAct_Exit() {
        isCheck = false;
    }
}
