using System;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Quests, developments, treasures and cat items: their data entries, row prefabs and menus
/// (QuestMenu, DevMenu, TreasureMenu, CatMenu), the boost icons, the houses and the rank boards.
/// </summary>
public static partial class Scene
{
    /// <summary>
    /// What a loaded save, the tutorial or the settings screen would set, for the commands:
    /// `press Save AddCat 100`, `press Save TipCount 4`, `press Save Level treasureA004=1`,
    /// `press Save DefenseStage 5`, `press Save Setting autoBattleTimer`, `press Save SavedScores 12345`,
    /// `press Save Cannon 102`, `press Save CannonLevel 0=5`, `press Save King canonKing002=1`,
    /// `press Save Conquest 1450`.
    /// </summary>
    public class Save : MonoBehaviour
    {
        UserData ud { get { return DataClass.Instance.userData; } }

        void AddCoin(string n) { ud.AddCost(new DCDoubleCost(DCCostType.coin, double.Parse(n))); }
        void AddCat(string n) { ud.AddCost(new DCDoubleCost(DCCostType.cat, double.Parse(n))); }
        void AddGem(string n) { ud.AddCost(new DCDoubleCost(DCCostType.gem, double.Parse(n))); }
        void TipCount(string n)
        {
            ud.tipCount = int.Parse(n);
            DCAchievementManager.Instance.OnAchieveUIUpdate.doAction();
        }

        void DefenseStage(string n)
        {
            ud.defenseGameData.StageNum = int.Parse(n);
            ud.defenseGameData.EnemyRemainHP = DataClass.Instance.appData.GetDefenseEnemyHP(ud.defenseGameData.StageNum);
        }
        void Setting(string key) { SettingData.Instance.OnSettingChange.doAction(key); }

        void SavedScores(string n)
        {
            ud.realConquestCount = int.Parse(n);
            ud.todayConquestScore = ud.realConquestCount / 10;
            ud.missionCompleteCount = ud.realConquestCount / 100;
        }

        void TipSubCount(string n)
        {
            ud.tipSubCount = int.Parse(n);
            ud.OnTipSubCountChange.doAction(ud.tipSubCount);
        }

        /// <summary>
        /// "id=level" into the level table of the id's kind (quest, dev, treasure, cat).
        /// </summary>
        void Level(string arg)
        {
            string[] kv = arg.Split('=');
            int lev = int.Parse(kv[1]);
            if (kv[0].StartsWith("quest")) ud.questLevel[kv[0]] = lev;
            else if (kv[0].StartsWith("dev")) ud.devLevel[kv[0]] = lev;
            else if (kv[0].StartsWith("treasure")) ud.treasureLevel[kv[0]] = lev;
            else ud.catLevel[kv[0]] = lev;
        }

        /// <summary>
        /// What buying a field cannon would do: "GL" (grade*100+level) joins the cannon list.
        /// </summary>
        void Cannon(string gl)
        {
            ud.cannonList.Add(int.Parse(gl));
            ud.OnCannonAdd.doAction(true);
        }

        /// <summary>
        /// What levelling a field cannon would do: "I=GL" into cannon I's entry.
        /// </summary>
        void CannonLevel(string arg)
        {
            string[] kv = arg.Split('=');
            ud.cannonList[int.Parse(kv[0])] = int.Parse(kv[1]);
            ud.OnCannonLevleUP.doAction();
        }

        /// <summary>
        /// What making or levelling a cannon king would do: "ID=L".
        /// </summary>
        void King(string arg)
        {
            string[] kv = arg.Split('=');
            ud.cannonKingList[kv[0]] = int.Parse(kv[1]);
            KingCannonField.Instance.Refresh();
        }

        void Conquest(string n)
        {
            ud.ConquestCount = int.Parse(n);
            BGControl.Instance.StageChange(false);
        }

        void Print()
        {
            Console.WriteLine("coin {0} cat {1} gem {2} tipCount {3} deltaCoin {4} deltaCat {5}",
                ud.coin, ud.cat, ud.gem, ud.tipCount, CoinGenerator.Instance.deltaCoin, CatGenerator.Instance.deltaCat);
        }
    }

    static partial void BuildQuests()
    {
        Host.Build<Save>("Save");
        Host.Build<QuestManager>("QuestManager");
        Prefabs.prefabs.Add(Host.Prefab("tipFinger"));

        // quest001: linear cost; 002: powBase; 003: default growth; 004: capped; 005: plain.
        AddQuest("quest001", 10, 70, new DCDoubleCost(DCCostType.cat, 10) { addBase = 5 });
        AddQuest("quest002", 20, 200, new DCDoubleCost(DCCostType.cat, 20) { powBase = 1.5 });
        AddQuest("quest003", 30, 400, new DCDoubleCost(DCCostType.cat, 30));
        AddQuest("quest004", 60, 900, new DCDoubleCost(DCCostType.cat, 40) { addBase = 20, maxAmount = 70 });
        AddQuest("quest005", 120, 2000, new DCDoubleCost(DCCostType.cat, 50));

        QuestButton row = Host.Prefab<QuestButton>("questButton");
        AddTabs(row.buttonTab, "start", "levelup");
        row.startCostControl.transform.SetParent(row.buttonTab.transform.GetChild(0));
        row.levelupCostControl.transform.SetParent(row.buttonTab.transform.GetChild(1));
        row.clockText.transform.SetParent(row.timeAnchor.transform);
        row.gaugeObj.transform.SetParent(row.timeAnchor.transform);
        Prefabs.prefabs.Add(row.gameObject);

        Host.Build<QuestMenuManager>("QuestMenu");
    }

    static partial void BuildDevs()
    {
        // dev001: flat cats a second (houses row 1); dev002: cat production %, max 3; dev003:
        // quest reward %, shown once dev002 is maxed.
        AddDev("dev001", DCEffectType.cat, 1, 1, 100, "", new DCDoubleCost(DCCostType.coin, 10) { addBase = 5 });
        AddDev("dev002", DCEffectType.catPer, 25, 25, 3, "", new DCDoubleCost(DCCostType.coin, 100) { powBase = 2 });
        AddDev("dev003", DCEffectType.albaRewardPer, 5, 5, 10, "dev002", new DCDoubleCost(DCCostType.coin, 200));

        DevButton row = Host.Prefab<DevButton>("devButton");
        AddTabs(row.interactTab, "levelup", "max");
        Prefabs.prefabs.Add(row.gameObject);
        Prefabs.prefabs.Add(Host.Prefab<Dialogue>("dlg").gameObject);

        Host.Build<DevMenuManager>("DevMenu");

        RankUI rank = Host.Build<RankUI>("RankUI");
        rank.boards = new Text[] {
            Host.Build<Text>("devTotal", rank.transform),
            Host.Build<Text>("conquest", rank.transform),
            Host.Build<Text>("missions", rank.transform) };

        GameObject house = Host.Prefab("house", typeof(SpriteRenderer));
        Prefabs.prefabs.Add(house);
        HouseDisplayManager houses = Host.Build<HouseDisplayManager>("Houses");
        houses.lv1Data = HouseRow(houses.transform, 1, house);
        houses.lv2Data = HouseRow(houses.transform, 2, house);
        houses.lv3Data = HouseRow(houses.transform, 3, house);
    }

    static partial void BuildTreasures()
    {
        AddTreasure("treasureA001", DCEffectType.catSec, false, new DCDoubleCost(DCCostType.gem, 5) { addBase = 2 });
        AddTreasure("treasureA002", DCEffectType.coinPer, false, new DCDoubleCost(DCCostType.gem, 10) { powBase = 2 });
        AddTreasure("treasureA003", DCEffectType.catPer, false, new DCDoubleCost(DCCostType.gem, 20));
        AddTreasure("treasureA004", DCEffectType.albaRewardPer, true, new DCDoubleCost(DCCostType.gem, 3));
        AddTreasure("treasureA005", DCEffectType.cat, false, new DCDoubleCost(DCCostType.gem, 50) { addBase = 30, maxAmount = 60 });
        AddTreasure("treasureA006", DCEffectType.albaRewardPer, false, new DCDoubleCost(DCCostType.gem, 30));
        // A second coin bonus: 10 % (treasureA002) and 20 % (treasureB001) at level 1.
        AddTreasure("treasureB001", DCEffectType.coinPer, false, new DCDoubleCost(DCCostType.gem, 40), 20);

        Prefabs.prefabs.Add(Host.Prefab<TreasureButton>("treasureButton").gameObject);

        TreasureMenuManager menu = Host.Build<TreasureMenuManager>("TreasureMenu");
        Object.Destroy(menu.gemBuyButton);
        menu.gemBuyButton = Host.Prefab("gemBuyButton", typeof(Text));
        menu.gemBuyButton.GetComponent<Text>().text = "Buy gems";

        BoostSymbolField field = Host.Build<BoostSymbolField>("BoostSymbolField");
        field.alignOffset = 0.3f;
    }

    static partial void BuildCats()
    {
        // cat001 gives cats a second, cat002 (after cat001) a percent, cat003 (after cat002) has no
        // effect value: its name takes startAmount.
        AddCat("cat001", DCUnitType.perSec, 2, 100, "");
        AddCat("cat002", DCUnitType.percent, 5, 500, "cat001");
        AddCat("cat003", DCUnitType.none, 3, 1000, "cat002");

        Transform menu = Host.Build("CatMenu", null).transform;
        foreach (string id in new[] { "cat001", "cat002", "cat003" })
        {
            CatButton row = Host.Build<CatButton>(id, menu);
            row.catID = id;
            row.nextEf.transform.SetParent(row.getBtn.transform);
            row.needCoin.transform.SetParent(row.getBtn.transform);
            row.needCoin2.transform.SetParent(row.activeBtn.transform);
        }
    }

    /// <summary>
    /// Data objects register themselves in Awake, so they are filled as prefabs and then instanced.
    /// </summary>
    static void Register<T>(string id, Action<T> fill) where T : Component
    {
        T data = Host.Prefab<T>(id);
        fill(data);
        Object.Instantiate(data);
    }

    static void AddQuest(string id, float time, double reward, DCDoubleCost cost)
    {
        Register<QuestDataLoader>(id, l => l.questData = new QuestData {
            id = id, name = id + "Name", icon = new Sprite { name = id },
            TIME = time, rewardCost = new DCDoubleCost(DCCostType.coin, reward), cost = cost });
    }

    static void AddDev(string id, DCEffectType effect, float amount, float increase, int maxLevel, string activeID, DCDoubleCost cost)
    {
        Register<DevData>(id, d => {
            d.id = id; d.name = id + "Name"; d.desc = id + "Desc"; d.icon = new Sprite { name = id };
            d.effectType = effect; d.amount = amount; d.increase = increase; d.maxLevel = maxLevel;
            d.activeID = activeID; d.cost = cost; });
    }

    static void AddTreasure(string id, DCEffectType effect, bool timer, DCDoubleCost cost, float amount = 10)
    {
        Register<TreasureDataLoader>(id, l => l.treasureData = new TreasureData {
            id = id, name = id + "Name", desc = id + "Desc", icon = new Sprite { name = id },
            effectType = effect, isTimerTreasure = timer, amount = amount, increase = 5, maxLevel = 10, cost = cost });
    }

    static void AddCat(string id, DCUnitType unit, float startAmount, double coin, string activeID)
    {
        Register<CatData>(id, d => {
            d.id = id; d.name = id + "Name"; d.desc = id + "Desc"; d.icon = new Sprite { name = id };
            d.unitType = unit; d.startAmount = startAmount; d.maxLevel = 1; d.coin = coin; d.activeID = activeID; });
    }

    static HouseDisplayManager.HouseDisplayData HouseRow(Transform parent, int n, GameObject house)
    {
        BoxCollider2D area = Host.Build<BoxCollider2D>("area" + n, parent);
        area.transform.localPosition = new Vector3(0, 10 + 2 * n, 0);
        area.size = new Vector2(6, 1);
        return new HouseDisplayManager.HouseDisplayData {
            housePrefab = house, anchor = Host.Build("houses" + n, parent).transform, area = area };
    }
}
