using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The conquest battle. InitConquestBattle (behind the start screen) draws who attacks first,
/// shows the battle background and places the enemy cannons; StartConquestBattle lets both sides
/// fire. Balls aimed at a side (dir 1 the enemy's, 2 the player's) land in HitBall. The battle is
/// won when no enemy cannon stands untamed, and lost when the player's side (its cannons and the
/// tamed ones) has none standing.
/// </summary>
public class BattleControl : MonoBehaviour {
	public static BattleControl Instance;

	public Transform enemyAnchor;
	public BoxCollider2D enemyArea;
	public BattleResultManager battleResult;
	// Seconds between the enemy's volleys, and between the king cannons' shots.
	public float fireInterval = 2f;

	public List<CannonInfo> enemyCannonList = new List<CannonInfo>();
	public double cannonCrackRewardCoin;
	public double cannonCrackRewardLeaf;
	public DCAction OnEndConquestBattle;

	[HideInNormalInspector]
	public bool isBattle;
	bool isReady;
	double totalDamage;
	int killCount;
	float nextFireTime;
	float nextKingFireTime;

	void Awake() {
		Instance = this;
	}

	/// <summary>
	/// One enemy cannon per cannon of the player's (at least one), of grade
	/// AppData.GetEnemyGrade, level 0. The field cannons hold fire until the battle starts.
	/// </summary>
	public void InitConquestBattle() {
		ClearEnemy();
		cannonCrackRewardCoin = 0;
		cannonCrackRewardLeaf = 0;
		totalDamage = 0;
		killCount = 0;

		DataClass dc = DataClass.Instance;
		int playerChance = dc.GetPlayersFirstAttackChance();
		BoostState.isPreAtt = UnityEngine.Random.Range(0, playerChance + dc.GetEnemysFirstAttackChance()) < playerChance;

		CannonManager.Instance.CannonFireStop();
		BGControl.Instance.StageChange(true);

		int grade = dc.appData.GetEnemyGrade(false);
		int num = Mathf.Max(1, dc.userData.cannonList.Count);
		GameObject prefab = PrefabProvider.Instance.GetPrefabObject("cannon");
		for(int i = 0; i < num; i++) {
			Transform t = PoolManagerUtility.Spawn(string.Empty, prefab, DCUtility.getRandomPosFromCollider(enemyArea, 1f), Quaternion.identity, enemyAnchor);
			CannonInfo ci = t.GetComponent<CannonInfo>();
			ci.Init(grade, 0);
			ci.isEnemy = true;
			enemyCannonList.Add(ci);
		}
		isReady = true;
	}

	/// <summary>
	/// The side that attacks first fires first: the player's cannons after half of CannonManager's
	/// interval, the enemy's at once or, when the player attacks first, after fireInterval.
	/// </summary>
	public void StartConquestBattle() {
		if(!isReady)
			InitConquestBattle();
		isReady = false;
		isBattle = true;
		nextFireTime = Time.time + (BoostState.isPreAtt ? fireInterval : 0f);
		nextKingFireTime = Time.time + fireInterval / 2;
		CannonManager.Instance.CannonFireStart();
		if(KingCannonField.Instance != null)
			KingCannonField.Instance.StartCannonKingFx();
	}

	void Update() {
		if(!isBattle)
			return;

		if(GetSide(1).Count == 0) {
			EndConquestBattle(true);
			return;
		}
		if(GetSide(2).Count == 0) {
			EndConquestBattle(false);
			return;
		}

		if(Time.time > nextFireTime) {
			nextFireTime = Time.time + fireInterval;
			for(int i = 0; i < enemyCannonList.Count; i++)
				enemyCannonList[i].CannonFire();
		}
		if(Time.time > nextKingFireTime) {
			nextKingFireTime = Time.time + fireInterval;
			KingFire();
		}
	}

	void KingFire() {
		KingCannonField kf = KingCannonField.Instance;
		if(kf == null)
			return;
		kf.BattleFire(GetTarget(1).transform.position, GetTarget(1).transform.position);
		if(kf.IsActive("canonKing005"))
			kf.CannonTaming(GetTarget(1).transform.position);
	}

	/// <summary>
	/// A random standing cannon of side dir (1 the enemy's, 2 the player's), or null.
	/// </summary>
	public CannonInfo GetTarget(int dir) {
		List<CannonInfo> side = GetSide(dir);
		if(side.Count == 0)
			return null;
		return side[UnityEngine.Random.Range(0, side.Count)];
	}

	List<CannonInfo> GetSide(int dir) {
		List<CannonInfo> side = new List<CannonInfo>();
		for(int i = 0; i < enemyCannonList.Count; i++) {
			CannonInfo ci = enemyCannonList[i];
			if(ci.GetHP() > 0 && (ci.State == 2) == (dir == 2))
				side.Add(ci);
		}
		if(dir == 2 && CannonManager.cannonList != null) {
			for(int i = 0; i < CannonManager.cannonList.Count; i++) {
				if(CannonManager.cannonList[i].GetHP() > 0)
					side.Add(CannonManager.cannonList[i]);
			}
		}
		return side;
	}

	/// <summary>
	/// A ball lands on side dir: it hits the standing cannon nearest to pos, or every one of them
	/// for an area hit. Types from 1000 tame instead (1000 + n tames n cannons, 2000 tames
	/// CannonInfo.tamingIndex). A broken enemy cannon pays its attack x 10 in coins and 1 leaf.
	/// </summary>
	public void HitBall(Vector3 pos, double power, bool critical, int dir, bool isAllTarget, int atkType) {
		if(!isBattle)
			return;

		List<CannonInfo> side = GetSide(dir);
		side.Sort((a, b) => (a.transform.position - pos).sqrMagnitude.CompareTo((b.transform.position - pos).sqrMagnitude));
		if(atkType >= 1000) {
			int tameNum = (atkType >= 2000) ? CannonInfo.tamingIndex : atkType - 1000;
			for(int i = 0; i < side.Count && i < tameNum; i++)
				side[i].Tame();
			return;
		}

		for(int i = 0; i < side.Count; i++) {
			if(!isAllTarget && i > 0)
				break;
			CannonInfo ci = side[i];
			if(dir == 1)
				totalDamage += power;
			if(ci.Hit(power) && dir == 1) {
				killCount++;
				DCDoubleCost coin = new DCDoubleCost(DCCostType.coin, ci.GetATK() * 10);
				DCDoubleCost leaf = new DCDoubleCost(DCCostType.leaf, 1);
				cannonCrackRewardCoin += coin.Amount;
				cannonCrackRewardLeaf += leaf.Amount;
				DataClass.Instance.userData.AddCost(coin);
				DataClass.Instance.userData.AddCost(leaf);
			}
		}
	}

	/// <summary>
	/// A win pays GetWinReward for the conquest just won (the result screen shows that same
	/// reward), then counts the conquest (today's after the PDT day check) and steps the normal
	/// missions. The field comes back: its background, the enemy cannons gone, OnEndConquestBattle
	/// (CannonManager shows its cannons again), the field cannons firing.
	/// </summary>
	public void EndConquestBattle(bool isWin) {
		isBattle = false;
		CannonManager.Instance.CannonFireStop();

		UserData ud = DataClass.Instance.userData;
		if(isWin) {
			List<DCDoubleCost> reward = DataClass.Instance.appData.GetWinReward(ud.ConquestCount);
			for(int i = 0; i < reward.Count; i++)
				ud.AddCost(reward[i]);
		}
		if(battleResult != null)
			battleResult.Init(isWin, totalDamage, killCount);
		if(isWin) {
			DataClass.Instance.CheckPDTDayPass();
			ud.ConquestCount++;
			ud.realConquestCount++;
			ud.todayConquestScore++;
			// Each normal mission that is not complete gets the conquests won as its step.
			List<DCAchievementOriginalData> missions = DCAchievementOriginalData.list;
			for(int i = 0; i < missions.Count; i++) {
				DCAchievementEntity entity = DCAchievementManager.Instance.GetAchieveEntityByName(missions[i].achieveName);
				if(missions[i].isLocalAchieve && missions[i].localAchieveTag == 0 && !entity.isComplete)
					entity.SetStep(ud.realConquestCount);
			}
		}

		ClearEnemy();
		if(KingCannonField.Instance != null)
			KingCannonField.Instance.EndCannonKingFx();
		BGControl.Instance.StageChange(false);
		OnEndConquestBattle.doAction();
		CannonManager.Instance.CannonFireStart();
	}

	void ClearEnemy() {
		for(int i = 0; i < enemyCannonList.Count; i++)
			PoolManagerUtility.Despawn(string.Empty, enemyCannonList[i].transform, false);
		enemyCannonList.Clear();
	}
}
