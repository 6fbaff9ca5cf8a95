using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Builds one development button per DevData entry, in the shape of QuestMenuManager. Rows refresh
/// their own display and upgrade mark whenever they are enabled.
/// </summary>
public class DevMenuManager : MonoBehaviour
{
    public GameObject parentObj;
    List<DevButton> dList;

    void Start()
    {
        UserData userData = DataClass.Instance.userData;
        dList = new List<DevButton>();

        for(int i = 0; i < DevData.list.Count; i++)
        {
            GameObject devObj = PrefabProvider.Instance.InstancePrefab("devButton", Vector3.zero, Quaternion.identity, null, parentObj);
            DevButton db = devObj.GetComponent<DevButton>();
            // Seeds level 0 so every development id has an entry before its button is initialised.
            if(userData.devLevel.ContainsKey(DevData.list[i].id) == false)
            {
                userData.devLevel.Add(DevData.list[i].id, 0);
            }
            db.Init(DevData.list[i]);
            dList.Add(db);
        }

        UpdateUpdatable();
    }

    void UpdateUpdatable()
    {
        for(int i = 0; i < dList.Count; i++)
        {
            dList[i].UpdateUpgradableMark();
        }
    }
}
