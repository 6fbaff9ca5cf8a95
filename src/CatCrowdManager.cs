using System.Collections;
using UnityEngine;

/// <summary>
/// The cats that gather around a new cannon: each one stands at a random spot within range of it
/// and goes back to the pool after a random time between minTime and maxTime seconds.
/// </summary>
public class CatCrowdManager : MonoBehaviour {
	public static CatCrowdManager Instance;

	public GameObject catPrefab;
	public Transform catAnchor;

	void Awake() {
		Instance = this;
	}

	public void SummonCat(int count, Vector3 pos, Vector3 range, float minTime, float maxTime) {
		for(int i = 0; i < count; i++) {
			Vector3 catPos = pos + new Vector3(UnityEngine.Random.Range(-range.x, range.x), UnityEngine.Random.Range(-range.y, range.y), 0);
			Transform cat = PoolManagerUtility.Spawn(string.Empty, catPrefab, catPos, Quaternion.identity, catAnchor);
			if(cat == null)
				return;
			StartCoroutine(Leave(cat, UnityEngine.Random.Range(minTime, maxTime)));
		}
	}

	IEnumerator Leave(Transform cat, float time) {
		yield return new WaitForSeconds(time);
		PoolManagerUtility.Despawn(string.Empty, cat, false);
	}
}
