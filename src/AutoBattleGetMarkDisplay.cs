/*
 * Shows a mark while the AUTOBATTLE user flag is Undone; an autoBattleTimer setting change marks
 * it Done and hides the mark.
 */
using UnityEngine;

public class AutoBattleGetMarkDisplay : MonoBehaviour {

	public GameObject getMarkObj;

	private void OnEnable(){
		if (!StartFlag.isStart) {
			getMarkObj.SetActive (false);
			return;
		}

		// OnDisable removes this handler under the same start check, keeping subscriptions paired.
		SettingData.Instance.OnSettingChange.OnAction += SettingChange;
		getMarkObj.SetActive(DataClass.Instance.userData.GetFlag("AUTOBATTLE")  == (int)DCAchievementState.Undone);
	}

	private void OnDisable(){
		if (!StartFlag.isStart) {
			return;
		}

		SettingData.Instance.OnSettingChange.OnAction -= SettingChange;
	}

	public void SettingChange(string arg){
		if (arg.Equals("autoBattleTimer")) {
			DataClass.Instance.userData.SetFlag ("AUTOBATTLE", (int)DCAchievementState.Done);
			getMarkObj.SetActive(false);
		}
	}
}
