/*
 * Registers its serialized TreasureData into the static TreasureData.dict in Awake, then destroys
 * its own GameObject in OnEnable, which Unity calls after Awake.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class TreasureDataLoader : MonoBehaviour
{
    public TreasureData treasureData;

    private void Awake()
    {
        if (!StartFlag.isStart) return;

        if (TreasureData.dict == null) { TreasureData.dict = new Dictionary<string, TreasureData>(); }
        // Only creates an empty list; TreasureData.MakeList fills it from dict sorted by id.
        if (TreasureData.list == null) { TreasureData.list = new List<TreasureData>(); }
        if (!TreasureData.dict.ContainsKey(this.treasureData.id)) { TreasureData.dict.Add(this.treasureData.id, this.treasureData); }
    }
    private void OnEnable()
    {
        Destroy(this.gameObject);
    }
}
