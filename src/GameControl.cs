using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The scene's first object and the game's start. Awake makes the data; Start, after every other
/// object's Awake has registered its data, builds the lists and starts the generators.
/// </summary>
public class GameControl : MonoBehaviour
{
    public static GameControl Instance;

    public PlayMakerFSM fsm;

    void Awake()
    {
        Instance = this;
        fsm = GetComponent<PlayMakerFSM>();
        gameObject.AddComponent<DataClass>();
        StartFlag.isStart = true;
    }

    void Start()
    {
        if (QuestData.dict == null) QuestData.dict = new Dictionary<string, QuestData>();
        if (TreasureData.dict == null) TreasureData.dict = new Dictionary<string, TreasureData>();
        if (DevData.dict == null) DevData.dict = new Dictionary<string, DevData>();
        QuestData.MakeList();
        TreasureData.MakeList();
        DevData.MakeList();

        gameObject.AddComponent<DCAchievementManager>();

        CoinGenerator.Instance.StartCoinGen();
        CatGenerator.Instance.StartCatGen();
    }
}
