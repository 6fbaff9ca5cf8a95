/*
 * Every updateInterval seconds, matches the number of house objects under three anchors to the
 * levels stored in devLevel under "dev001" to "dev003". Extra children are destroyed, and new ones
 * are placed at a random point in the anchor's area collider. It only runs if StartFlag and
 * DataClass were ready when the object was enabled.
 */
using UnityEngine;

public class HouseDisplayManager : MonoBehaviour {
	[System.Serializable]
	public class HouseDisplayData {
		public GameObject housePrefab;
		public Transform anchor;
		public BoxCollider2D area;
	}

	public HouseDisplayData lv1Data;
	public HouseDisplayData lv2Data;
	public HouseDisplayData lv3Data;

	public float updateInterval = 2;
	float nextUpdateTime = 0;

	UserData ud;

	bool isStart = false;

	void OnEnable() {
		isStart = false;
		if(!StartFlag.isStart || DataClass.Instance == null) return;
		isStart = true;

		ud = DataClass.Instance.userData;
		// Zero makes the first Update after enabling refresh at once.
		nextUpdateTime = 0;
	}

	void UpdateHouse(int step, HouseDisplayData data) {
		int curTarget = 0;
		if(step == 0) curTarget = 0;
		else {
			// The target is the floor of log base 3 of the level, clamped to 0 to 10. For example,
			// 10 gives 2 and 100 gives 4.
			curTarget = Mathf.Min(10,Mathf.Max(0,(int)Mathf.Log(step, 3)));
		}

		int current = data.anchor.childCount;
		if(data.anchor.childCount > curTarget) {
			// Removes children from the last index down to curTarget.
			for(int i=current-1;i>=curTarget;i--) {
				Destroy(data.anchor.GetChild(i).gameObject);
			}
		} else {
			// Runs curTarget minus current times. For example, with 2 children and a target of 4,
			// i takes the values 1 and 2, so two houses are added.
			for(int i=current-1;i<curTarget-1;i++) {
				GameObject newObj = PrefabProvider.Instance.InstancePrefab(data.housePrefab, null,data.anchor.gameObject);
				newObj.transform.position = DCUtility.getRandomPosFromCollider(data.area,1);
			}
		}
	}

	void Update() {
		if(!isStart) return;

		if(ud.devLevel == null) return;
		if(Time.time > nextUpdateTime) {
			nextUpdateTime = Time.time + updateInterval;

			if(ud.devLevel.ContainsKey("dev001")) UpdateHouse((int)ud.devLevel["dev001"],lv1Data);
			if(ud.devLevel.ContainsKey("dev002")) UpdateHouse((int)ud.devLevel["dev002"],lv2Data);
			if(ud.devLevel.ContainsKey("dev003")) UpdateHouse((int)ud.devLevel["dev003"],lv3Data);
		}
	}
}
