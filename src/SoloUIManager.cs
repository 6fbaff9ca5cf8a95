using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One area where a single panel is open at a time. Each manager registers itself in dict under
/// managerName; OnUIIsInArea tells whether a panel now covers the area.
/// </summary>
public class SoloUIManager : MonoBehaviour {
	public static Dictionary<string, SoloUIManager> dict = new Dictionary<string, SoloUIManager>();

	public string managerName = "SoloMain";
	// The open panel, or null: runtime state only.
	[System.NonSerialized]
	public GameObject currentUI;

	public DCAction<bool> OnUIIsInArea;

	void Awake () {
		if ( dict == null )
			dict = new Dictionary<string, SoloUIManager>();
		dict[managerName] = this;
	}

	void OnDestroy () {
		SoloUIManager m;
		if ( dict != null && dict.TryGetValue(managerName, out m) && m == this )
			dict.Remove(managerName);
	}

	/// <summary>
	/// Opens ui in the area, closing the panel that was open there.
	/// </summary>
	public void OpenUI(GameObject ui){
		if ( currentUI != null && currentUI != ui )
			currentUI.SetActive(false);

		currentUI = ui;
		currentUI.SetActive(true);
		OnUIIsInArea.doAction(true);
	}

	public void CloseUI(){
		if ( currentUI != null )
			currentUI.SetActive(false);

		currentUI = null;
		OnUIIsInArea.doAction(false);
	}
}
