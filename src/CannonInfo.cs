using UnityEngine;

/// <summary>
/// One cannon on the field: the player's, a defense cannon, an enemy's in a conquest battle, or a
/// king cannon. Attack is 10 x (grade + 1) x (level + 1) and full HP five times that. State is 0
/// standing, 1 broken, 2 tamed (an enemy cannon that now fights for the player).
/// </summary>
public class CannonInfo : MonoBehaviour {
	// Taming amount of the next 2000 shot (KingCannonField.CannonTaming).
	public static int tamingIndex;

	public GameObject cannonBallPrefab;
	public float criticalChance = 0.1f;
	public float criticalPower = 2f;

	[HideInNormalInspector]
	public bool isEnemy;

	int grade;
	int lev;
	double hp;
	int state;
	CannonFx cannonFx;

	public int State {
		get { return state; }
	}

	void Awake() {
		cannonFx = GetComponent<CannonFx>();
	}

	/// <summary>
	/// A fresh cannon of the player's side at full HP; pooled cannons are reused, so the side and
	/// state are reset too.
	/// </summary>
	public void Init(int grade, int lev, bool buildAnim = false) {
		this.grade = grade;
		this.lev = lev;
		isEnemy = false;
		state = 0;
		hp = GetATK() * 5;
		if(buildAnim && cannonFx != null)
			cannonFx.BuildFx();
	}

	public void LevelUP(int grade, int lev) {
		bool gradeUp = grade != this.grade;
		bool levUp = lev != this.lev;
		this.grade = grade;
		this.lev = lev;
		if(state != 1)
			hp = GetATK() * 5;
		// CannonManager re-levels every cannon, so only the changed ones pop an effect.
		if(cannonFx == null)
			return;
		if(gradeUp)
			cannonFx.LevelUpFx();
		else if(levUp)
			cannonFx.LevelUpMinorFx();
	}

	public double GetATK() {
		return 10.0 * (grade + 1) * (lev + 1);
	}

	public double GetHP() {
		return hp;
	}

	/// <summary>
	/// Takes a hit; true when it breaks the cannon.
	/// </summary>
	public bool Hit(double power) {
		if(state == 1)
			return false;
		hp -= power;
		if(hp > 0)
			return false;
		hp = 0;
		state = 1;
		BreakFx();
		return true;
	}

	public void Tame() {
		if(state == 0)
			state = 2;
	}

	/// <summary>
	/// Enemy cannons still standing untamed shoot at the player's side; every other cannon at the
	/// scarecrow on the field, at the enemy in a conquest battle, at the mecha mouse in a defense
	/// battle.
	/// </summary>
	public void CannonFire() {
		if(hp <= 0)
			return;

		Vector3 target;
		int dir;
		if(DefenseBattleControl.Instance != null && DefenseBattleControl.Instance.IsBattle) {
			target = DefenseBattleControl.Instance.RandomPosFromMechaMouse();
			dir = 3;
		} else if(BattleControl.Instance != null && BattleControl.Instance.isBattle) {
			dir = (isEnemy && state != 2) ? 2 : 1;
			CannonInfo targetCannon = BattleControl.Instance.GetTarget(dir);
			if(targetCannon == null)
				return;
			target = targetCannon.transform.position;
		} else {
			if(ScarecrowManager.Instance == null)
				return;
			target = ScarecrowManager.Instance.transform.position;
			dir = 0;
		}

		bool critical = UnityEngine.Random.value < criticalChance;
		Shoot(cannonBallPrefab, target, critical ? GetATK() * criticalPower : GetATK(), critical, dir, false, 0);
	}

	/// <summary>
	/// index 0 hits every enemy cannon; 1000 + n tames n of them and 2000 tames tamingIndex
	/// (BattleControl.HitBall reads the amount from the ball's type).
	/// </summary>
	public void CannonKingBattleFire(double attack, Vector3 target, GameObject ballPrefab, int index) {
		Shoot(ballPrefab != null ? ballPrefab : cannonBallPrefab, target, attack, false, 1, index == 0, index);
	}

	public void BreakFx() {
		if(cannonFx != null)
			cannonFx.BreakFx();
	}

	void Shoot(GameObject ballPrefab, Vector3 target, double power, bool critical, int dir, bool area, int type) {
		Transform ball = PoolManagerUtility.Spawn(string.Empty, ballPrefab, transform.position, Quaternion.identity, null);
		if(ball == null)
			return;
		CannonBallControl ballControl = ball.GetComponent<CannonBallControl>();
		if(ballControl == null) {
			PoolManagerUtility.Despawn(string.Empty, ball, false);
			return;
		}
		ballControl.Fire(transform.position, target, power, critical, dir, area, type);
		if(cannonFx != null)
			cannonFx.FireFx();
	}
}
