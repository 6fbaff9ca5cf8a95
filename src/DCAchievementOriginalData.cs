using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Definition component for one achievement (mission), registered in a static list shared by every
/// instance. Its runtime state is the DCAchievementEntity of the same name.
/// </summary>
public class DCAchievementOriginalData : MonoBehaviour
{
    public static List<DCAchievementOriginalData> list;

    public string achieveName;
    /// <summary>
    /// An in-game mission shown in the mission menu, as opposed to a platform achievement.
    /// </summary>
    public bool isLocalAchieve;
    /// <summary>
    /// Mission group: 0 normal, 1 defense.
    /// </summary>
    public int localAchieveTag;
    public string achieveDesc;
    public Sprite achieveSprite;
    public double goalStep;
    public DCDoubleCost reward;

    /// <summary>
    /// Registration runs in Awake, as DevData's does, and is skipped unless StartFlag.isStart is set.
    /// </summary>
    private void Awake()
    {
        if (!StartFlag.isStart) return;
        if (list == null) list = new List<DCAchievementOriginalData>();
        // A duplicate name keeps the first registered definition and ignores later ones.
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i] != null && list[i].achieveName == achieveName) return;
        }
        list.Add(this);
    }

    private void OnEnable()
    {
        // Deactivates itself on enable, so the object only serves as data.
        this.gameObject.SetActive(false);
    }

    public string GetAchieveDesc()
    {
        return Localization.Get(achieveDesc);
    }

    public double GetGoalStep()
    {
        return goalStep;
    }
}
