/*
 * Copies its serialized QuestData into the static QuestData.dict in Awake, then destroys its own
 * GameObject, since Unity calls Awake before OnEnable.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class QuestDataLoader : MonoBehaviour
{
    public QuestData questData;

    private void Awake()
    {
        if (!StartFlag.isStart) return;

        if (QuestData.dict == null) { QuestData.dict = new Dictionary<string, QuestData>(); }
        if (QuestData.list == null) { QuestData.list = new List<QuestData>(); }
        // A repeated id keeps the first registered entry.
        if (!QuestData.dict.ContainsKey(this.questData.id)) { QuestData.dict.Add(this.questData.id, this.questData); }
    }
    private void OnEnable()
    {
        Destroy(this.gameObject);
    }
}
