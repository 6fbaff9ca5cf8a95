using UnityEngine;

/// <summary>
/// The training scarecrow that the field cannons shoot at between battles: each hit is counted and
/// pops its damage, red for a critical hit, yellow otherwise.
/// </summary>
public class ScarecrowManager : MonoBehaviour {
	public static ScarecrowManager Instance;

	[HideInNormalInspector]
	public int hitCount;
	[HideInNormalInspector]
	public double totalDamage;

	Animator anim;

	void Awake() {
		Instance = this;
		anim = GetComponent<Animator>();
	}

	public void HitScarecrow(Vector3 pos, double power, bool critical) {
		hitCount++;
		totalDamage += power;
		if(anim != null)
			anim.Play("damage");
		if(FieldMsg.Instance != null)
			FieldMsg.Instance.PopTextAt(pos + Vector3.up, "-" + power.SizedString(), critical ? Color.red : Color.yellow);
	}
}
