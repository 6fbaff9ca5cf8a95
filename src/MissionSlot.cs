/*
 * Shows one achievement in a list slot. It looks the entity up by id and keeps UpdateUI subscribed
 * to the entity's step-change event while the slot is enabled. UpdateUI then fills the name,
 * description, icon, reward and progress tab. Claiming the reward pays out, counts the mission,
 * resets the entity and redraws.
 */
using UnityEngine;

using UnityEngine.UI;


public class MissionSlot : MonoBehaviour {
	public string achieveId;
	public Image achieveIconSprite;
	public Text nameText;
	public Text descText;
	public DCTab progressTab;
	public Text progressText;
	public DCCostControl rewardCostControl;

	protected DCAchievementEntity aEntity;
	
	protected GameObject fingerObj;
	
	protected Transform uiAnchorTrans;

	void Awake() {
		uiAnchorTrans = GameObject.FindGameObjectWithTag("UIAnchor").transform;
	}
	
	void OnEnable() {
		// Until StartFlag.isStart is true, no lookup or subscription happens. The next enable
		// after it is set runs Init once, or re-subscribes an entity that was already found.
		if (!StartFlag.isStart)
			return;
		
		if (aEntity == null) {
			Init(achieveId);
		}
		else {
			aEntity.OnAchieveStepChange.OnAction += UpdateUI;
			UpdateUI();
		}
	}

	void OnDisable() {
		if (aEntity != null)
			aEntity.OnAchieveStepChange.OnAction -= UpdateUI;
	}
	
	protected void UpdateFinger() {
		if (aEntity == null)
			return;
		
		// The finger prefab is shown only while tipSubCount is 5 and this mission is complete and
		// visible; any other state removes it.
		if (DataClass.Instance.userData.tipSubCount == 5 &&  aEntity.isComplete == true &&  aEntity.isHidden == false) {
			if (fingerObj == null) {
				fingerObj = PrefabProvider.Instance.InstancePrefab("tipFinger", null, gameObject );
				fingerObj.transform.localPosition = new Vector3( 164f, 10f );
			}
		}
		else {
			if (fingerObj != null) {
				Destroy( fingerObj );
			}
		}
	}
	
	
	public void Init( string id ) {
		achieveId = id;
		aEntity = DCAchievementManager.Instance.GetAchieveEntityByName(id);
		
		// An unknown id leaves the slot on tab 2, the same tab used for hidden missions, and
		// subscribes nothing.
		if (aEntity == null) {
			progressTab.TabSelect (2);
			return;
		}
			
		aEntity.OnAchieveStepChange.OnAction += UpdateUI;
		UpdateUI();
	}
	
	public void Refresh() {
		UpdateUI();
	}

	public virtual void UpdateUI() {
		if (aEntity == null) {
			progressTab.TabSelect(2);
			return;
		}
		
		UpdateFinger();

		nameText.text = Localization.Get(aEntity.achieveName);
		descText.text = aEntity.GetOriginal().GetAchieveDesc();
		achieveIconSprite.sprite = aEntity.GetOriginal().achieveSprite;
		rewardCostControl.CostDouble = aEntity.GetOriginal().reward;
		
		// Tab 2 is for hidden, 1 for complete, and 0 for in progress; hidden wins even when the
		// mission is complete.
		if (aEntity.isHidden == true) {
			progressTab.TabSelect(2);
		}
		else {
			if (aEntity.isComplete == true) {
				progressTab.TabSelect(1);
			}
			else {
				progressTab.TabSelect(0);
			}
		}
		
		progressText.text = string.Format("<color=yellow>{0}</color>/{1}", aEntity.currentStep.SizedString(3), aEntity.GetOriginal().GetGoalStep().SizedString(3));
	}

	public virtual void ButtonAct_GetReward() {
		if (aEntity == null)
			return;
		
		// Rewards are paid only for a visible, completed mission.
		if (aEntity.isHidden == true || aEntity.isComplete == false)
			return;
		
		DCUtility.soundPopAtOrigin("fanfare", false);
		DataClass.Instance.userData.AddCost( aEntity.GetOriginal().reward );
		UIMsg.Instance.PopOkMsg( Localization.Get("rewarded"), transform as RectTransform );

		GameObject obj;
		obj = PrefabProvider.Instance.GetPrefabObject("getGem");
		Transform spawned = PoolManagerUtility.Spawn("", obj, uiAnchorTrans);
		spawned.localScale = Vector3.one;

		DataClass.Instance.userData.missionCompleteCount++;
		if (RankUI.Instance != null) {
			RankUI.Instance.DisplayRank (2, (int)DataClass.Instance.userData.missionCompleteCount, false);
		}

		// A zero lastCompleteDay or a false CheckDayPassEach resets the step and hides the
		// mission, so the redraw below selects tab 2; otherwise CompleteReset is called instead.
		if (aEntity.lastCompleteDay == 0 || DataClass.Instance.CheckDayPassEach(aEntity.lastCompleteDay) == false) {
			aEntity.ResetStep();
			aEntity.HideAchievement();
		}
		else {
			aEntity.CompleteReset();
		}
		
		UpdateUI();
	}
		
}
