using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Starts and levels up quests. A level-up starts a quest's timer when it has none (a level from the
/// save has none yet): from then on this repeating timer pays the quest's boosted reward at the end
/// of every cycle of TIME seconds.
/// </summary>
public class QuestManager : MonoBehaviour {
	public static QuestManager Instance;

	Dictionary<string, TimerHandler> timers = new Dictionary<string, TimerHandler>();

	void Awake() {
		Instance = this;
	}

	/// <summary>
	/// The running timer of a quest, or null before the quest has started.
	/// </summary>
	public TimerHandler GetTimerHandler(string questId) {
		TimerHandler handler;
		timers.TryGetValue(questId, out handler);
		return handler;
	}

	/// <summary>
	/// Pays the cost of the current level and raises the level by one. False, with nothing changed,
	/// when the cost cannot be paid.
	/// </summary>
	public bool Levelup(string questId) {
		UserData ud = DataClass.Instance.userData;
		QuestData qd = QuestData.dict[questId];
		int lev = ud.questLevel.ContainsKey(questId) ? (int)ud.questLevel[questId] : 0;

		if (ud.ConsumeCost(qd.Cost(lev)) == false)
			return false;

		ud.questLevel[questId] = lev + 1;
		if (GetTimerHandler(questId) == null) {
			timers[questId] = TimerHandler.Create(questId, qd.TIME, null, OnComplete, null, true);
		}
		// Started quests' PerSec feeds the coin income, as albaRewardPer does in DevButton.
		CoinGenerator.Instance.Refresh();
		return true;
	}

	void OnComplete(string questId, int count) {
		UserData ud = DataClass.Instance.userData;
		ud.AddCost(QuestData.dict[questId].GetRewardBoosted((int)ud.questLevel[questId]));
	}
}
