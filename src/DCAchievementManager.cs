/*
 * Turns the static definition list into a name-keyed table of runtime entities when it wakes, then
 * serves lookups by name. Awake sets the shared Instance first, and sets isStart only after the
 * table is filled.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds one DCAchievementEntity per registered DCAchievementOriginalData. GameControl adds it at
/// the start, after every definition's Awake.
/// </summary>
public class DCAchievementManager : MonoBehaviour
{
    public static DCAchievementManager Instance;

    public bool isStart;

    public DCAction<string> OnAchieveComplete;
    public DCAction<string> OnAchieveHide;
    public DCAction OnAchieveUIUpdate;

    Dictionary<string, DCAchievementEntity> entities;

    void Awake()
    {
        Instance = this;
        entities = new Dictionary<string, DCAchievementEntity>();
        // With no definitions registered, an empty list is made so the loop below runs zero times
        // and the table stays empty.
        if (DCAchievementOriginalData.list == null)
            DCAchievementOriginalData.list = new List<DCAchievementOriginalData>();

        for (int i = 0; i < DCAchievementOriginalData.list.Count; i++)
        {
            DCAchievementOriginalData od = DCAchievementOriginalData.list[i];
            // Null entries are skipped, and a repeated name keeps the entity built first.
            if (od != null && !entities.ContainsKey(od.achieveName))
                entities.Add(od.achieveName, new DCAchievementEntity(od));
        }
        isStart = true;
    }

    /// <summary>
    /// Null for an unknown name.
    /// </summary>
    public DCAchievementEntity GetAchieveEntityByName(string name)
    {
        DCAchievementEntity entity;
        if (name == null || entities == null || !entities.TryGetValue(name, out entity))
            return null;
        return entity;
    }
}
