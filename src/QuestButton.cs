/*
 * Drives one quest row. Init binds QuestData and subscribes to the quest's TimerHandler progress
 * to animate the clock and gauge. SetDisplay shows either the start state (level 0) or the
 * level-up state, read from the user's questLevel table. Holding the button repeats level-ups
 * through FixedUpdate, while a short press levels up once on release. Only the "quest001" row
 * follows the tip counter to show a pointing finger, and enable/disable add and remove these
 * subscriptions.
 */
using UnityEngine;
using System;

using UnityEngine.UI;


public class QuestButton : MonoBehaviour {
	public Image icon;
	public Text nameText, rewardText, timeText;
	public Text clockText, costText;
	public Image costType;
	public DCCostControl startCostControl, levelupCostControl;
	public GameObject timeAnchor, gaugeObj, upgradableMark;
	public DCTab buttonTab;

	private QuestData qd;
	private TimerHandler ph;
	private bool isCheck;
	private float delayBtn;
	
	private GameObject fingerObj;
	
	/// <summary>
	/// An unstarted quest may have no timer handler yet, so it is fetched again in OnEnable and
	/// after a successful level-up.
	/// </summary>
	public void Init(QuestData data) {
		qd = data;
		
		if (ph == null) {
			ph = QuestManager.Instance.GetTimerHandler(qd.id);
		}
		if (ph != null) {
			ph.progressRecieve += ProdeuctProgress;
		}

		if (qd.id == "quest001") {
			DataClass.Instance.userData.OnTipSubCountChange.OnAction += UpdateTip;
			UpdateTip( DataClass.Instance.userData.tipSubCount );
		}

		SetDisplay();
		TimeAndGauge(1f);
	}
	
	/// <summary>
	/// The mark is lit when the user can afford the cost at the current level; a quest missing from
	/// questLevel leaves it as it was.
	/// </summary>
	public void UpdateUpgradableMark() {
		UserData ud = DataClass.Instance.userData;
		if (ud.questLevel == null || ud.questLevel.ContainsKey(qd.id) == false)
			return;
		upgradableMark.SetActive( DataClass.Instance.userData.IsExistCost( qd.Cost( (int)ud.questLevel[qd.id] ) ) );
	}

	void OnEnable() {
		if (qd == null)
			return;
		
		if (DataClass.Instance.userData.questLevel.ContainsKey(qd.id) == true) {
			if ((int)DataClass.Instance.userData.questLevel [qd.id] > 0) {
				if (ph == null) {
					ph = QuestManager.Instance.GetTimerHandler (qd.id);
				}
				if (ph != null) {
					ph.progressRecieve += ProdeuctProgress;
				}
			}
		}
		
		if (qd != null && qd.id == "quest001") {
			DataClass.Instance.userData.OnTipSubCountChange.OnAction += UpdateTip;
			UpdateTip( DataClass.Instance.userData.tipSubCount );
		}
		
		SetDisplay();
	}
	
	void OnDisable() {
		if (qd == null)
			return;
		
		if (ph != null) {
			ph.progressRecieve -= ProdeuctProgress;
		}
		
		if (qd.id == "quest001") {
			DataClass.Instance.userData.OnTipSubCountChange.OnAction -= UpdateTip;
			if (fingerObj != null) {
				Destroy( fingerObj );
			}
		}
	}

	void FixedUpdate () {
		if (isCheck == true) {
			delayBtn += Time.deltaTime;
			// delayBtn is never reset after the threshold, so once past 1.2s level-up fires on
			// every FixedUpdate until release, exit or a refused level-up.
			if (delayBtn > 1.2f) {
				ButtonAct_Levelup();
			}
		}
	}
	
	void UpdateTip( int count ) {
		// The finger shows only at tip count 2 and is destroyed at any other count.
		if (count == 2) {
			if (fingerObj == null) {
				fingerObj = PrefabProvider.Instance.InstancePrefab("tipFinger", null, gameObject);
				fingerObj.transform.localPosition = new Vector3( 164f, 10f );
			}
		}
		else {
			if (fingerObj != null) {
				Destroy( fingerObj );
			}
		}
	}

	void SetDisplay() {
		UserData ud = DataClass.Instance.userData;
		icon.sprite = qd.icon;
		nameText.text = string.Format("{0} <color=yellow>LV {1}</color>", Localization.Get(qd.name), ud.questLevel [qd.id]);
		timeText.text = string.Format("{0} <color=yellow>{1}</color>{2}", Localization.Get ("time"), qd.TIME, Localization.Get ("sec"));
        // The level is raised to at least 1, so a level-0 quest previews its first-level reward.
        rewardText.text = qd.GetLvRewardAmountBoosted(Mathf.Max(1, (int)ud.questLevel[qd.id])).SizedString(6);
		
		// Level 0 hides the clock, greys the icon and shows the start cost on tab 0; higher levels
		// show the level-up cost on tab 1.
		if ((int)ud.questLevel [qd.id] == 0) {
			timeAnchor.SetActive (false);
			buttonTab.TabSelect (0);
			icon.color = new Vector4(.3f, .3f, .3f, 1f);
			startCostControl.CostDouble = qd.Cost( (int)ud.questLevel [qd.id] );
		} else {
			timeAnchor.SetActive (true);
			buttonTab.TabSelect (1);
			icon.color = new Vector4(1f, 1f, 1f, 1f);
			levelupCostControl.CostDouble = qd.Cost( (int)ud.questLevel [qd.id] );
		}

		UpdateUpgradableMark();
	}

	void TimeAndGauge(float prog) {
		// prog is the remaining fraction sent by TimerHandler: with TIME 90 and prog 0.5, leftTime
		// is 45 and the clock reads 00:45.
		int leftTime = Mathf.CeilToInt ((float)qd.TIME * prog);
		clockText.text = string.Format ("{0:00}:{1:00}", leftTime / 60, leftTime % 60);
		// The bar grows as time runs out: prog 0.5 gives 0.14 + 0.86 * 0.5 = 0.57, while prog 1 (a
		// fresh cycle, and the value Init passes) collapses it to 0.
		gaugeObj.transform.localScale = new Vector3(1f - prog <= 0f ? 0f : 0.14f + 0.86f * (1f - prog), 1f, 1f);
	}
	
	void ProdeuctProgress( string code, int count, float prog ) {
		if (code.Equals( qd.id ))
			TimeAndGauge(prog);
	}

	public void ButtonAct_Levelup() {
		UserData ud = DataClass.Instance.userData;
		// Quests other than "quest001" are blocked until tipCount exceeds 3, and the hold is
		// cancelled so the message does not repeat.
		if (qd.id != "quest001" && ud.tipCount <= 3) {
			UIMsg.Instance.PopNoMsg( Localization.Get("newspaper"), transform as RectTransform );
			ButtonAct_Exit();
			return;
		}
		if (QuestManager.Instance.Levelup(qd.id) == true) {
			if (ph == null) {
				ph = QuestManager.Instance.GetTimerHandler(qd.id);
				if (ph != null) {
					ph.progressRecieve += ProdeuctProgress;
				}
			}
			SetDisplay();
			DCUtility.soundPopAtOrigin("levelUp", false);
			// Random.Range with int bounds excludes the max, so one of cat0 to cat3 plays.
			DCUtility.soundPopAtOrigin ("cat" + UnityEngine.Random.Range (0, 4), false);
			if ((int)ud.questLevel [qd.id] == 1) {
				CheckQuestComic();
				UIMsg.Instance.PopOkMsg( Localization.Get("startAlba"), transform as RectTransform );
			}
			else {
				UIMsg.Instance.PopOkMsg( Localization.Get("levup") + "!", transform as RectTransform );
			}
		}
		else {
			DCUtility.soundPopAtOrigin("error", false);
			UIMsg.Instance.PopNoMsg( Localization.Get("lowCat"), transform as RectTransform );
			ButtonAct_Exit();
		}
	}

	private void CheckQuestComic() {
		UserData ud = DataClass.Instance.userData;
		int cnt = 0;
		for (int i=0; i<QuestData.list.Count; i++) {
			if ((int)ud.questLevel [QuestData.list [i].id] > 0)
				cnt++;
		}
		// Every fifth started quest unlocks a story note: with 10 started, step is 2 and the key
		// is "s-a-02", shown only while that flag is below 0.
		if (cnt > 0 && cnt % 5 == 0) {
			int step = cnt / 5;
			if (ud.GetFlag ("s-a-" + string.Format ("{0:00}", step)) < 0)
				GameObjectProvider.Instance.StartupObject ("storyNote", "s-a-" + string.Format ("{0:00}", step));
		}
	}

	public void ButtonAct_Down() {
		isCheck = true;
		delayBtn = 0.0f;
	}

	public void ButtonAct_Up() {
		// A release after Exit or a refused level-up does nothing.
		if (isCheck == false)
			return;
		isCheck = false;
		ButtonAct_Levelup();
	}

	public void ButtonAct_Exit() {
		isCheck = false;
	}
}
