/*
 * Shows one marker per owned treasure boost and lays the visible ones out in a row. UpdateUI reads
 * the treasure level table from DataClass's user data. Each marker whose level is above zero is
 * shown at a running position, and the others are hidden, so shown markers pack together with no
 * gaps. Layout runs on enable once startup is flagged, and again whenever another script calls
 * Refresh through the static Instance.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// うぇるかむびーす左上にある所持ブーストマーク
/// </summary>

public class BoostSymbolField : MonoBehaviour {

	public GameObject arbeit;
	public GameObject coin;
	public GameObject drink;
	public GameObject boots;
	public GameObject temple;
	public GameObject catnip;
	public float alignOffset;

	/// <summary>
	/// Set in Awake, so the most recently awakened instance is the one Refresh callers reach.
	/// </summary>
	public static BoostSymbolField Instance;
	void Awake()
	{
		Instance = this;
	}
	
	void OnEnable()
	{
		// UpdateUI reads DataClass.Instance with no checks of its own, so layout is skipped until
		// startup is flagged and the data exists.
		if(!StartFlag.isStart || DataClass.Instance == null)
			return;

		UpdateUI();
	}

	public void Refresh()
	{
		UpdateUI();
	}

	void UpdateUI()
	{
		// Running slot position: each shown marker takes v, then v moves by alignOffset in x and
		// -0.02 in y, e.g. with alignOffset 0.5 the markers sit at (0,0,0), (0.5,-0.02,0),
		// (1,-0.04,0).
		Vector3 v = Vector3.zero;
		UserData userData = DataClass.Instance.userData;
		// Without a level table every marker is hidden.
		if(userData.treasureLevel == null)
		{
			catnip.SetActive(false);
			coin.SetActive(false);
			boots.SetActive(false);
			arbeit.SetActive(false);
			temple.SetActive(false);
			drink.SetActive(false);
			return;
		}
		
		// The order of these checks sets display order: A005, A004, A006, A001, A002, A003; a
		// missing key or level 0 hides that marker and frees its slot.
		if(userData.treasureLevel.ContainsKey("treasureA005") && (int)userData.treasureLevel["treasureA005"] > 0)
		{
			temple.SetActive(true);
			temple.transform.localPosition = v;
			v+= new Vector3(alignOffset, -0.02f, 0);
		}else{
			temple.SetActive(false);
		}
		
		if(userData.treasureLevel.ContainsKey("treasureA004") && (int)userData.treasureLevel["treasureA004"] > 0)
		{
			drink.SetActive(true);
			drink.transform.localPosition = v;
			v+= new Vector3(alignOffset, -0.02f, 0);
		}else{
			drink.SetActive(false);
		}
		
		if(userData.treasureLevel.ContainsKey("treasureA006") && (int)userData.treasureLevel["treasureA006"] > 0)
		{
			arbeit.SetActive(true);
			arbeit.transform.localPosition = v;
			v+= new Vector3(alignOffset, -0.02f, 0);
		}else{
			arbeit.SetActive(false);
		}
		
		if(userData.treasureLevel.ContainsKey("treasureA001") && (int)userData.treasureLevel["treasureA001"] > 0)
		{
			boots.SetActive(true);
			boots.transform.localPosition = v;
			v+= new Vector3(alignOffset, -0.02f, 0);
		}else{
			boots.SetActive(false);
		}
		
		if(userData.treasureLevel.ContainsKey("treasureA002") && (int)userData.treasureLevel["treasureA002"] > 0)
		{
			coin.SetActive(true);
			coin.transform.localPosition = v;
			v+= new Vector3(alignOffset, -0.02f, 0);
		}else{
			coin.SetActive(false);
		}
		
		if(userData.treasureLevel.ContainsKey("treasureA003") && (int)userData.treasureLevel["treasureA003"] > 0)
		{
			catnip.SetActive(true);
			catnip.transform.localPosition = v;
			v+= new Vector3(alignOffset, -0.02f, 0);
		}else{
			catnip.SetActive(false);
		}
	}
}
