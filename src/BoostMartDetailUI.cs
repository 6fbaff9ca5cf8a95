using UnityEngine;

/// <summary>
/// ブーストデータ（持ってるもの一覧）でブーストを押した時の詳細UI
/// </summary>

public class BoostMartDetailUI : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
