/*
 * Runs one defense battle using the instance stored in Instance. It tracks whether a battle is
 * running and whether hits count, spawns the enemy for the saved stage number, and limits that
 * enemy's saved remaining HP. Call StartDefenseStage before HitMechaMouse, RandomPosFromMechaMouse
 * or DestroyMechaMouse, because all three use the enemy it spawns.
 */
using UnityEngine;

public class DefenseBattleControl : MonoBehaviour {
	public static DefenseBattleControl Instance;

	public Transform parentObj;

	MechaMouseInfo currentMouse;
	public BoxCollider2D spawnArea;
	public BoxCollider2D startSpawnArea;
	public BoxCollider2D endSpawnArea;

	[HideInNormalInspector]
	public bool isBattle;
	[HideInNormalInspector]
	public bool isAttack;

	public DCAction<bool> OnIsBattleChange;
	public DCAction OnIsBattleStart;

	public bool IsBattle {
		get {	return isBattle;			}
		set {
			isBattle = value;
			// Listeners on OnIsBattleChange are notified only when the property is set; writing
			// the isBattle field directly skips them.
			OnIsBattleChange.doAction(isBattle);
		}
	}


	// Use this for initialization
	void Awake () {
		// ゲームの初期化前であれば何もしない
		if ( !StartFlag.isStart )
			return;

		// インスタンスがすでに存在しているなら、何もしない
		if ( Instance != null ){
			// A later copy leaves Instance pointing at the first one.
			return;
		}

		Instance = this;
	}
	
	public void StartDefenseBattle(){
		IsBattle = true;
		DataClass.Instance.UpdateDefenseLastGameTime();
		DataClass.Instance.defenseStageStartTime = Time.time;

		AdBoxControl ad = FindObjectOfType<AdBoxControl>();
		if ( ad != null )
			PoolManagerUtility.Despawn(string.Empty, ad.transform, false);
	}

	public void EndDefenseBattle(){
		IsBattle = false;
	}

	public void CheckDefenseBattleDay(){
		DefenseGameData dg = DataClass.Instance.userData.defenseGameData;
		// The update runs when lastGameTime is 0, and also when CheckDayPassEach reports a passed
		// day.
		if ( dg.lastGameTime == 0 || DataClass.Instance.CheckDayPassEach(dg.lastGameTime) ){
			DataClass.Instance.UpdateDefenseLastGameTime();
		}
	}

	public void EndDefenseStage(){
		KingCannonField.Instance.Refresh();
		CannonManager.Instance.DisplayCannon();
	}

	public void InitDefenseStage(){
		KingCannonField.Instance.HideAllCannonKing();
		CannonManager.Instance.DisplayDefenseCannon();
		OnIsBattleStart.doAction();
	}

	public void StartDefenseStage(){
		AppData ap = DataClass.Instance.appData;
		DefenseGameData dg = DataClass.Instance.userData.defenseGameData;
		GameObject enemyOrg = ap.GetDefenseEnemyPrefab(dg.StageNum);
		currentMouse = PoolManagerUtility.Spawn(string.Empty, enemyOrg, parentObj).GetComponent<MechaMouseInfo>();

		// Stage 0 with 0 HP gets full HP; otherwise saved HP only shrinks, e.g. 500 against a
		// stage maximum of 300 becomes 300.
		if ( dg.StageNum == 0 && dg.EnemyRemainHP == 0 ){
			dg.EnemyRemainHP = ap.GetDefenseEnemyHP(0);
			Debug.Log ("dg.EnemyRemainHP:"+dg.EnemyRemainHP);
		}else if ( dg.EnemyRemainHP > ap.GetDefenseEnemyHP(dg.StageNum) ){
			dg.EnemyRemainHP = ap.GetDefenseEnemyHP(dg.StageNum);
		}
	}

	public void DefenseStageClear(){
		DefenseGameData dg = DataClass.Instance.userData.defenseGameData;
		// Moves to the next stage and resets the saved HP to that stage's full value.
		dg.StageNum = dg.StageNum + 1;
		dg.EnemyRemainHP = DataClass.Instance.appData.GetDefenseEnemyHP(dg.StageNum);
	}

	public void HitMechaMouse(double pow, bool cri){
		// Hits that arrive while isAttack is false are dropped.
		if ( isAttack ){
			currentMouse.CollisionBall(pow, cri);
		}
	}

	public Vector3 RandomPosFromMechaMouse(){
		return DCUtility.getRandomPosFromCollider(currentMouse.targetArea, 1f);
	}

	public void DefenseFireStart(){
		isAttack = true;
		
		// If the countdown has not started, GAMEOVER is sent instead of firing, even though
		// isAttack is already true.
		if ( DefenseLefTimeCountUI.isStart ){
			CannonManager.Instance.CannonFireStart();
		}else{
			GameControl.Instance.fsm.SendEvent("GAMEOVER");
		}
	}

	public void DefenseFireStop(){
		isAttack = false;
		CannonManager.Instance.CannonFireStop();
	}

	public void DestroyDefenseCannon(){
		CannonManager.Instance.DestroyDefenseCannon();
	}

	public void DestroyMechaMouse(){
		if ( currentMouse.isAlive )
			currentMouse.DestroyObj();
	}
}
