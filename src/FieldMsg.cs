using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Floating texts on the field, such as the mecha mouse's damage numbers: each one is a pooled Text
/// under msgAnchor that rises for showTime seconds and goes back to the pool.
/// </summary>
public class FieldMsg : MonoBehaviour {
	public static FieldMsg Instance;

	// A prefab carrying a Text.
	public GameObject msgPrefab;
	public Transform msgAnchor;
	public float showTime = 1f;
	public float riseSpeed = 1f;

	void Awake () {
		Instance = this;
	}

	public void PopTextAt(Vector3 worldPos, string text, Color color){
		Transform msg = PoolManagerUtility.Spawn("fx", msgPrefab, worldPos, Quaternion.identity, msgAnchor);
		if ( msg == null )
			return;

		msg.position = worldPos;
		Text msgText = msg.GetComponent<Text>();
		msgText.text = text;
		msgText.color = color;
		StartCoroutine(RiseAndHide(msg));
	}

	IEnumerator RiseAndHide(Transform msg){
		float hideTime = Time.time + showTime;
		while ( Time.time < hideTime ) {
			msg.Translate(Vector3.up * riseSpeed * Time.deltaTime);
			yield return null;
		}
		PoolManagerUtility.Despawn("fx", msg, false);
	}
}
