using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The defense battle's countdown. It runs from DataClass.defenseStageStartTime (set by
/// DefenseBattleControl.StartDefenseBattle) for defenseTime seconds while this object is enabled.
/// isStart is true while time is left; DefenseBattleControl.DefenseFireStart sends GAMEOVER instead
/// of firing once it is false.
/// </summary>
public class DefenseLefTimeCountUI : MonoBehaviour {
	public static bool isStart;

	public Text leftTimeText;
	// Length of a defense battle in seconds.
	public float defenseTime = 30f;

	private float endTime;

	void OnEnable () {
		if ( !StartFlag.isStart || DataClass.Instance == null )
			return;

		endTime = DataClass.Instance.defenseStageStartTime + defenseTime;
		isStart = true;
		UpdateUI();
	}

	void OnDisable () {
		isStart = false;
	}

	void Update () {
		if ( !isStart )
			return;

		UpdateUI();
	}

	private void UpdateUI () {
		float left = endTime - Time.time;
		if ( left <= 0 ) {
			// The time is out: firing at the next stage ends the battle.
			left = 0;
			isStart = false;
		}

		// Rounded up, so 00:00 shows only once the time is out.
		int sec = Mathf.CeilToInt(left);
		leftTimeText.text = string.Format("{0:00}:{1:00}", sec / 60, sec % 60);
	}
}
