/*
 * Builds one quest button under parentObj for each QuestData entry at start, adding a zero level
 * for any quest the user has no level for yet. It then refreshes every button's upgradable mark
 * once. It does so again whenever the user's cat count changes while the menu is enabled.
 */
using UnityEngine;
using System.Collections.Generic;

public class QuestMenuManager : MonoBehaviour
{
    public GameObject parentObj;
    List<QuestButton> qList;
    
    void Start()
    {
        UserData userData = DataClass.Instance.userData;
        qList = new List<QuestButton>();
        
        for(int i = 0; i< QuestData.list.Count; i++)
        {
            GameObject projObj = PrefabProvider.Instance.InstancePrefab("questButton", Vector3.zero, Quaternion.identity, null, parentObj);
            QuestButton qr = projObj.GetComponent<QuestButton>();
            // Once Start has run, the user's questLevel dictionary holds an entry for every listed
            // quest.
            if(userData.questLevel.ContainsKey(QuestData.list[i].id)==false)
            {
                userData.questLevel.Add(QuestData.list[i].id, 0);
            }
            qr.Init(QuestData.list[i]);
            qList.Add(qr);
        }
    
        UpdateUpdatable(0);
    }
    
    void OnEnable()
    {
        if(StartFlag.isStart == false || DataClass.Instance == null)
            return;
            
        // Unity calls OnEnable before Start, so a change that arrives in between finds qList null
        // and is ignored by the guard in UpdateUpdatable.
        DataClass.Instance.userData.OnCatNumChange.OnAction += UpdateUpdatable;
    }
    void OnDisable()
    {
        if(StartFlag.isStart == false || DataClass.Instance == null)
            return;
            
        DataClass.Instance.userData.OnCatNumChange.OnAction -= UpdateUpdatable;
    }

    /// <summary>
    /// The new cat amount is ignored; every button re-checks its own mark.
    /// </summary>
    void UpdateUpdatable(double d)
    {
        if(qList == null)
            return;

        for(int i= 0; i < qList.Count; i++)
        {
            qList[i].UpdateUpgradableMark();
        }
    }
}
