using UnityEngine;

/// <summary>
/// Spreads the cannons over the crowd area: the area is cut into columnNum columns, each counting
/// the cannons standing in it, and a new cannon goes into the emptiest column.
/// </summary>
public class CrowdCountingManager : MonoBehaviour {
	public BoxCollider2D crowdAreaCollider;
	public int columnNum = 5;

	int[] counts;

	/// <summary>
	/// A random point in the column with the fewest cannons (the leftmost of equals), moved by
	/// (offsetX, offsetY). The column counts the new cannon at once.
	/// </summary>
	public Vector2 GetPosByDensity(float offsetX, float offsetY) {
		if(counts == null || counts.Length != columnNum)
			UpdateCountingForce();

		int best = 0;
		for(int i = 1; i < counts.Length; i++) {
			if(counts[i] < counts[best])
				best = i;
		}
		counts[best]++;

		Vector3 center = DCUtility.getCenterPosFromCollider(crowdAreaCollider);
		Vector3 lossy = crowdAreaCollider.transform.lossyScale;
		float width = crowdAreaCollider.size.x * lossy.x;
		float height = crowdAreaCollider.size.y * lossy.y;
		float colWidth = width / counts.Length;
		float left = center.x - width / 2 + best * colWidth;
		return new Vector2(UnityEngine.Random.Range(left, left + colWidth) + offsetX,
			UnityEngine.Random.Range(center.y - height / 2, center.y + height / 2) + offsetY);
	}

	/// <summary>
	/// Counts again the cannons standing in each column.
	/// </summary>
	public void UpdateCountingForce() {
		counts = new int[Mathf.Max(1, columnNum)];
		CountColumn(CannonManager.cannonList);
		CountColumn(CannonManager.defenseCannonList);
	}

	void CountColumn(System.Collections.Generic.List<CannonInfo> cannons) {
		if(cannons == null)
			return;
		Vector3 center = DCUtility.getCenterPosFromCollider(crowdAreaCollider);
		float width = crowdAreaCollider.size.x * crowdAreaCollider.transform.lossyScale.x;
		for(int i = 0; i < cannons.Count; i++) {
			if(cannons[i] == null || !cannons[i].gameObject.activeSelf)
				continue;
			int col = Mathf.FloorToInt((cannons[i].transform.position.x - (center.x - width / 2)) / width * counts.Length);
			counts[Mathf.Clamp(col, 0, counts.Length - 1)]++;
		}
	}
}
