/*
 * Shows a mark while the DEFENSE user flag is Undone; the first battle-state change reporting a
 * defense battle sets it Done and hides the mark. Before the game starts or without an achievement
 * manager, the mark is hidden and nothing subscribes.
 */
using UnityEngine;

public class DefenseGetMarkDisplay : MonoBehaviour {

	public GameObject getMarkObj;
	
	private void OnEnable () {
		if (!StartFlag.isStart || DCAchievementManager.Instance == null) {
			getMarkObj.SetActive (false);
			return;
		}

		DefenseBattleControl.Instance.OnIsBattleChange.OnAction += OnDefenseBattleFlagChange;		
		getMarkObj.SetActive(DataClass.Instance.userData.GetFlag("DEFENSE") == (int)DCAchievementState.Undone);
	}

	private void OnDisable () {
		if (!StartFlag.isStart || DCAchievementManager.Instance == null) {
			return;
		}

		DefenseBattleControl.Instance.OnIsBattleChange.OnAction -= OnDefenseBattleFlagChange;		
	}

	private void OnDefenseBattleFlagChange(bool isDefenseBattle){
		// Rechecking Undone keeps later defense battles from rewriting the flag.
		if (isDefenseBattle && DataClass.Instance.userData.GetFlag("DEFENSE") == (int)DCAchievementState.Undone) {
			DataClass.Instance.userData.SetFlag ("DEFENSE", (int)DCAchievementState.Done);
			getMarkObj.SetActive(false);
		}
	}
}
