/*
 * Moves a pooled projectile from a launch point to a target over arrowMoveTime seconds, with a
 * vertical arc added on top. On arrival it gives its power and critical flag to the receiver
 * chosen by battleTarget, spawns an impact effect and despawns itself. Fire only sets up the
 * flight, and Update then advances it each frame.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class CannonBallControl : MonoBehaviour {
	public GameObject fireFxPrefab;

	[System.NonSerialized]
	public Transform mTransform;
	public double power;
	public bool critical;
	bool isFire = false;
	bool isAllTarget = false;

	int battleTarget = 0;
	int atkType = 0;
	Vector3 target;
	Vector3 respawn;
	float moveDelay = 0;
	float movePercent = 0;
	public float arrowMoveTime;
	public float parabola;

	void Start() {
		mTransform = GetComponent<Transform>();
	}

	/// <summary>
	/// For type above 0, height rises linearly and then follows a sine back down. At 0.5 both give
	/// 2*0.5*1.8 = 1.8, so the peak is continuous. Type 0 is a symmetric sine scaled by parabola.
	/// </summary>
	float Parabola(int type) {
		if(type > 0) {
			float val = 0;
			if(movePercent < 0.5f) {
				val = 2*movePercent*1.8f;
			} else {
				val = Mathf.Sin(movePercent*Mathf.PI)*1.8f;
			}
			return val;
		} else return Mathf.Sin(movePercent*Mathf.PI)*parabola;
	}

	void Update() {
		if(isFire) {
			moveDelay += Time.deltaTime;
			movePercent = moveDelay/arrowMoveTime;
			// The clamp makes the last frame land on the target, where the sine arc returns to
			// zero.
			if(movePercent > 1) movePercent = 1;
			mTransform.position = Vector3.Lerp(respawn,target,movePercent);
			mTransform.position = new Vector3(mTransform.position.x,mTransform.position.y+Parabola(atkType),mTransform.position.z);
			if(movePercent >= 1) {
				if(isAllTarget) {
					MainCamControl.Instance.ShakeCam();
				}
				// 0 hits a scarecrow, 3 hits the defense target, and any other value goes to
				// BattleControl with the direction, area flag and attack type.
				if(battleTarget == 0) {
					ScarecrowManager.Instance.HitScarecrow(mTransform.position, power, critical);
				} else if(battleTarget == 3) {
					DefenseBattleControl.Instance.HitMechaMouse(power, critical);
				} else {
					BattleControl.Instance.HitBall(mTransform.position, power, critical,battleTarget,isAllTarget,atkType);
				}
				Transform newFx = PoolManagerUtility.Spawn("fx", fireFxPrefab, null);
				if(newFx != null) {
					newFx.position = mTransform.position;
					newFx.rotation = mTransform.rotation;
				}
				// Cleared before despawning, so a reused instance stays idle until Fire is called
				// again.
				isFire = false;
				PoolManagerUtility.Despawn(string.Empty,mTransform);
			}
		}
	}

	public void Fire(Vector3 _respawn, Vector3 _target, double pow, bool cri, int dir = 0, bool area=false, int type=0) {
		target = _target;
		respawn = _respawn;
		power = pow;
		critical = cri;
		isFire = true;
		// Resets the timer so a pooled instance restarts its flight from the beginning.
		moveDelay = 0;
		battleTarget = dir;
		isAllTarget = area;
		atkType = type;
	}
}
