/*
 * Spawns effect prefabs from the "fx" pool under the object tagged GameAnchor. The fire effect
 * takes the pose of fireFxAnchor. The other effects appear at this object's position with no
 * rotation.
 */
using UnityEngine;

public class CannonFx : MonoBehaviour {
	public GameObject fireFxPrefab;
	public GameObject breakFxPrefab;
	public GameObject buildFxPrefab;
	public GameObject levelUpFxPrefab;
	public GameObject levelUpMinorFxPrefab;

	public Transform fireFxAnchor;
	Transform gameAnchor;

	void Start() {
		GameObject aObj = GameObject.FindGameObjectWithTag("GameAnchor");
		// Stays null when no tagged object exists, and null is then passed to Spawn as the parent.
		gameAnchor = (aObj == null) ? null : aObj.transform;
	}

	public void FireFx() {
		Transform newFx = PoolManagerUtility.Spawn("fx", fireFxPrefab, gameAnchor);
		if(newFx != null) {
			newFx.position = fireFxAnchor.position;
			newFx.rotation = fireFxAnchor.rotation;
		}
	}

	public void BreakFx() {
		PopFx(breakFxPrefab);
	}

	public void BuildFx() {
		PopFx(buildFxPrefab);
	}

	public void LevelUpFx() {
		PopFx(levelUpFxPrefab);
	}

	public void LevelUpMinorFx() {
		PopFx(levelUpMinorFxPrefab);
	}

	/// <summary>
	/// If Spawn returns null, nothing is positioned.
	/// </summary>
	public void PopFx(GameObject fxPrefab) {
		Transform newFx = PoolManagerUtility.Spawn("fx", fxPrefab, gameAnchor);
		if(newFx != null) {
			newFx.position = this.gameObject.transform.position;
			newFx.rotation = Quaternion.identity;
		}
	}
}
