/*
 * Builds one TreasureButton per TreasureData entry under parentObj, puts a gem buy button after
 * them, then refreshes every button's upgradable mark. While enabled it listens for gem count
 * changes, so the marks follow the gem count.
 */
using UnityEngine;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class TreasureMenuManager : MonoBehaviour {
	public GameObject parentObj;
	public GameObject gemBuyButton;
	public List<TreasureButton> tList;

	// Use this for initialization
	void Start () {
		UserData userData = DataClass.Instance.userData;
		tList = new List<TreasureButton>();
		for(int i=0;i<TreasureData.list.Count;i++)
		{
			TreasureButton tButton;
			tButton = PrefabProvider.Instance.InstancePrefab("treasureButton", Vector3.zero, Quaternion.identity, null, parentObj).GetComponent<TreasureButton>();
			// Unknown ids are seeded with level 0 before the button is initialised.
			if(!userData.treasureLevel.ContainsKey(TreasureData.list[i].id))
			{
				userData.treasureLevel.Add(TreasureData.list[i].id, 0);
			}
			tButton.Init(TreasureData.list[i]);

			tList.Add(tButton);
		}
		PrefabProvider.Instance.InstancePrefab(gemBuyButton, Vector3.zero, Quaternion.identity, null, parentObj);
		// The argument is not read by UpdateUpdatable.
		UpdateUpdatable(0);
	}

	void OnEnable()
	{
		if(!StartFlag.isStart || DataClass.Instance == null)
			return;

		DataClass.Instance.userData.OnGemNumChange.OnAction += UpdateUpdatable;
	}

	void OnDisable()
	{
		if(!StartFlag.isStart || DataClass.Instance == null)
			return;
		
		DataClass.Instance.userData.OnGemNumChange.OnAction -= UpdateUpdatable;
	}

	void UpdateUpdatable(double d)
	{
		// OnEnable may subscribe before Start builds tList, so a gem change in between is ignored.
		if(tList == null)
			return;

		for(int i=0;i<tList.Count;i++)
		{
			tList[i].UpdateUpgradableMark();
		}
	}
}
