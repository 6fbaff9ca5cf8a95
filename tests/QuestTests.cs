/*
 * Tests of the economy menus and their data classes: quests, developments, treasures and the cat
 * items. EconomyTestBase gives every test class here the same helpers. Row reads the row component
 * at a menu's parentObj child index, Msg reads the active pop-up message, and Add credits currency
 * through UserData.AddCost. The scene tests press row buttons and advance game time with Host.Run,
 * then check UserData, menu texts, messages and the generators. The data tests
 * (QuestCostRewardAndPerSec, DevAmountIncreaseAndCosts, TreasureCostAndLevelAmount) build data
 * objects directly and check their cost and amount formulas without a scene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Helpers over the example scene's menus: rows are QuestMenu/parentObj/N and so on.
/// </summary>
public abstract class EconomyTestBase : TestBase
{
    protected static UserData Ud { get { return DataClass.Instance.userData; } }

    protected static T Row<T>(string menu, int i) where T : Component
    {
        // Rows are named by their index, so i is the child name under parentObj, not a position
        // passed to GetChild.
        return Host.Find(menu + "/parentObj/" + i).GetComponent<T>();
    }

    /// <summary>
    /// The pop-up message on screen (UIMsg keeps one active at a time).
    /// </summary>
    protected static string Msg()
    {
        // Returns the text of the first active UIAnchor child that has a UIMsgSlot, or null when
        // no message is showing.
        foreach (Transform t in Scene.UIAnchor)
            if (t.gameObject.activeSelf && t.GetComponent<UIMsgSlot>() != null)
                return t.GetComponent<UIMsgSlot>().msgText.text;
        return null;
    }

    protected static void Add(DCCostType type, double amount)
    {
        // Credits through AddCost, the same path the game uses, not by setting the UserData field.
        Ud.AddCost(new DCDoubleCost(type, amount));
    }
}

public class QuestTests : EconomyTestBase
{
    [Fact]
    public void QuestRowStartsLevelsUpAndPaysEachCycle()
    {
        BuildScene();
        // 12 cats pay the first level's cost of 10 and leave 2.
        Add(DCCostType.cat, 12);
        QuestButton row = Row<QuestButton>("QuestMenu", 0);

        // The first level starts the quest001 timer; quest002 has none until it is started.
        row.ButtonAct_Levelup();
        Assert.Equal(1, (int)Ud.questLevel["quest001"]);
        Assert.Equal(2, Ud.cat);
        Assert.Contains("LV 1", Text("QuestMenu/parentObj/0/nameText"));
        Assert.Equal("Part-time job started", Msg());
        Assert.Contains("levelUp", Host.Sounds);
        Assert.NotNull(QuestManager.Instance.GetTimerHandler("quest001"));
        Assert.Null(QuestManager.Instance.GetTimerHandler("quest002"));

        // After 4.5 seconds the clock shows 00:06 left and no coin has been paid yet.
        Host.Run(4.5f);
        Assert.Equal("00:06", Text("QuestMenu/parentObj/0/timeAnchor/clockText"));
        Assert.Equal(0, Ud.coin);
        // By 10.5 seconds in total one cycle has ended and paid 70 coins.
        Host.Run(6f);
        Assert.Equal(70, Ud.coin);

        // A level costing more than the 2 cats left is refused: the level and the cats stay the
        // same and the message says why.
        row.ButtonAct_Levelup();
        Assert.Equal("Not enough cats", Msg());
        Assert.Equal(1, (int)Ud.questLevel["quest001"]);
        Assert.Equal(2, Ud.cat);

        Add(DCCostType.cat, 13);
        row.ButtonAct_Levelup();
        Assert.Contains("LV 2", Text("QuestMenu/parentObj/0/nameText"));
        Assert.Equal("Level up!", Msg());
        // Level 2 raises the coin generator's per-tick amount to 11.
        Assert.Equal(11, CoinGenerator.Instance.deltaCoin);

        // The second quest cannot start until the first has been done, so its level stays 0.
        Row<QuestButton>("QuestMenu", 1).ButtonAct_Levelup();
        Assert.Equal("Read the newspaper first", Msg());
        Assert.Equal(0, (int)Ud.questLevel["quest002"]);
    }

    [Fact]
    public void FifthStartedQuestOpensStoryNoteOnceAndHeldButtonRepeats()
    {
        BuildScene();
        // With tipCount at 4, starting quests 1 to 4 does not set flag s-a-01, which stays -1.
        Ud.tipCount = 4;
        Add(DCCostType.cat, 100000);
        for (int i = 0; i < 4; i++)
            Row<QuestButton>("QuestMenu", i).ButtonAct_Levelup();
        Assert.Equal(-1, Ud.GetFlag("s-a-01"));

        Row<QuestButton>("QuestMenu", 4).ButtonAct_Levelup();
        GameObject note = Host.Find("UIAnchor/storyNote");
        Assert.True(note.activeSelf);
        note.SetActive(false);
        // Sets quest005 back to level 0 and starts it again; the story note does not open a second
        // time.
        Ud.questLevel["quest005"] = 0;
        Row<QuestButton>("QuestMenu", 4).ButtonAct_Levelup();
        Assert.False(note.activeSelf);

        QuestButton row = Row<QuestButton>("QuestMenu", 0);
        // Holding the button for two seconds repeats level-ups, and the test accepts any level
        // from 35 to 50. The 100000 cats are enough to pay for all of them.
        row.ButtonAct_Down();
        Host.Run(2f);
        row.ButtonAct_Up();
        Assert.InRange((int)Ud.questLevel["quest001"], 35, 50);
    }

    [Fact]
    public void QuestCostRewardAndPerSec()
    {
        QuestData q = new QuestData { rewardCost = new DCDoubleCost(DCCostType.coin, 10), TIME = 5f };
        q.cost = new DCDoubleCost(DCCostType.cat, 10) { addBase = 5 };
        // Each case sets a new cost on the same quest and checks its amount at a level: addBase,
        // then powBase, then a plain cost.
        Assert.Equal(25, q.GetCostAmount(3));
        q.cost = new DCDoubleCost(DCCostType.cat, 20) { powBase = 1.5 };
        Assert.Equal(67, q.GetCostAmount(3));
        q.cost = new DCDoubleCost(DCCostType.cat, 30);
        Assert.Equal(60, q.Cost(2).Amount);
        Assert.Equal(DCCostType.cat, q.Cost(2).type);
        // maxAmount caps the cost: level 1 gives 60, and level 2 is held at 70.
        q.cost = new DCDoubleCost(DCCostType.cat, 40) { addBase = 20, maxAmount = 70 };
        Assert.Equal(60, q.GetCostAmount(1));
        Assert.Equal(70, q.GetCostAmount(2));
        // questCostDown lowers the capped 70 to 67, so it applies after the cap.
        BoostState.questCostDown = 5;
        Assert.Equal(67, q.GetCostAmount(2));

        // Level 0 pays nothing. Level 3 with base 10 pays 20, and PerSec at level 3 with TIME 5 is
        // 4, the 20 spread over 5 seconds.
        Assert.Equal(0, q.GetLvRewardAmount(0));
        Assert.Equal(20, q.GetLvRewardAmount(3));
        Assert.Equal(4, q.PerSec(3));
        // albaR 1.5 scales the level-3 reward from 20 to 30.
        BoostState.albaR = 1.5;
        Assert.Equal(30, q.GetLvRewardAmount(3));
    }

    [Fact]
    public void TimerHandlerCyclesCountsAndSubCount()
    {
        List<int> done = new List<int>();
        List<string> killed = new List<string>();
        float lastProgress = 0;
        // A one-second timer with no progress callback; AddCount gives it a second cycle. Each
        // finish passes the count of cycles left, first 2 and then 1.
        TimerHandler finite = TimerHandler.Create("f", 1f, null, (c, n) => done.Add(n), c => killed.Add(c));
        finite.AddCount();
        Host.Run(1.05f);
        Assert.Equal(new[] { 2 }, done);
        Host.Run(1f);
        Assert.Equal(new[] { 2, 1 }, done);
        Assert.Equal(new[] { "f" }, killed);
        // After its last cycle the timer calls its kill callback with its code and destroys
        // itself, so the Unity object compares equal to null.
        Assert.True(finite == null);

        done.Clear();
        // The final true makes a 0.5-second timer repeat. Over 1.6 seconds it finishes three
        // times, each time passing 1.
        TimerHandler endless = TimerHandler.Create("e", 0.5f, (c, n, p) => lastProgress = p, (c, n) => done.Add(n), c => killed.Add(c), true);
        Host.Run(1.6f);
        Assert.Equal(new[] { 1, 1, 1 }, done);
        Assert.InRange(lastProgress, 0.7f, 0.85f);
        // SubCount ends the endless timer: it reports progress 1 and calls the kill callback with
        // "e".
        endless.SubCount();
        Assert.Equal(1f, lastProgress);
        Assert.Equal(new[] { "f", "e" }, killed);
    }
}

public class DevTests : EconomyTestBase
{
    [Fact]
    public void DevRowLevelsUpWithCoinsAndItsGuards()
    {
        BuildScene();
        // dev001 costs 10 coins at level 0, leaving 90, and its next cost shows as 15.
        Add(DCCostType.coin, 100);
        DevButton dev1 = Row<DevButton>("DevMenu", 0), dev2 = Row<DevButton>("DevMenu", 1);
        GameObject dev3 = Host.Find("DevMenu/parentObj/2");

        dev1.ButtonAct_Get();
        Assert.Equal(1, (int)Ud.devLevel["dev001"]);
        Assert.Equal(90, Ud.coin);
        Assert.Contains("LV 1", Text("DevMenu/parentObj/0/nameText"));
        Assert.Equal("15", Text("DevMenu/parentObj/0/costText"));
        Assert.Equal("1", Text("RankUI/devTotal"));

        Ud.coin = 0;
        dev1.ButtonAct_Get();
        Assert.Equal("Not enough coins", Msg());
        // dev002 stays locked until dev001 is built, and its guard message comes before any check
        // of coins.
        dev2.ButtonAct_Get();
        Assert.Equal("Build the cardboard house first", Msg());
        Assert.Equal(1, (int)Ud.devLevel["dev001"]);

        // tipCount 2 and 10000 coins let dev2 go up three levels. dev3's row appears only when
        // dev2 reaches its maximum of 3.
        Ud.tipCount = 2;
        Ud.coin = 10000;
        dev2.ButtonAct_Get();
        dev2.ButtonAct_Get();
        Assert.False(dev3.activeSelf);
        dev2.ButtonAct_Get();
        Assert.True(dev3.activeSelf);
        // A press at the maximum level changes nothing, and the row shows max in place of levelup.
        dev2.ButtonAct_Get();
        Assert.Equal("Already at max level", Msg());
        Assert.Equal(3, (int)Ud.devLevel["dev002"]);
        Assert.True(Host.Find("DevMenu/parentObj/1/interactTab/max").activeSelf);
        Assert.False(Host.Find("DevMenu/parentObj/1/interactTab/levelup").activeSelf);
    }

    [Fact]
    public void QuickStreakOpensTipOnceAndCatDevPaysEachSecond()
    {
        BuildScene();
        // One second is run first, so the streak's time gaps start from a nonzero clock.
        Host.Run(1f);
        Ud.coin = 1000000;
        DevButton dev1 = Row<DevButton>("DevMenu", 0);
        // Six presses 0.3 seconds apart; the tip dialog is checked to be absent before each one
        // and opens only after the sixth.
        for (int i = 0; i < 6; i++)
        {
            Assert.Null(Host.Find("UIAnchor/dlg(Clone)"));
            dev1.ButtonAct_Get();
            Host.Run(0.3f);
        }
        Assert.Equal("Tip", Text("UIAnchor/dlg(Clone)/titleText"));
        Host.Find("UIAnchor/dlg(Clone)").SendMessage("ButtonAct_Ok");
        Host.Run(1f);
        // After the dialog is closed, seven more presses in one frame do not open it again, so it
        // opens once.
        for (int i = 0; i < 7; i++)
            dev1.ButtonAct_Get();
        Host.Frame();
        Assert.Null(Host.Find("UIAnchor/dlg(Clone)"));

        // 6 + 7 presses give level 13, and dev001 then pays 13 cats each second.
        Assert.Equal(13, (int)Ud.devLevel["dev001"]);
        Assert.Equal(13, CatGenerator.Instance.deltaCat);
        double cats = Ud.cat;
        Host.Run(1f);
        Assert.Equal(cats + 13, Ud.cat);
    }

    [Fact]
    public void DevAmountIncreaseAndCosts()
    {
        // Host.Prefab supplies the DevData, so it is not built with new like QuestData and
        // TreasureData.
        DevData d = Host.Prefab<DevData>("d");
        d.amount = 1f;
        d.increase = 1f;
        d.addition = new DCLevIncrease { lev = 2, amount = 1 };
        // With amount 1, increase 1 and 1 added every 2 levels, level 0 gives 1 and level 5 gives
        // 9.
        Assert.Equal(1, d.GetLevelToAmount(0));
        Assert.Equal(9, d.GetLevelToAmount(5));
        d.amount = 0.1f;
        Assert.Equal(0.1, d.GetLevelToAmount(0));
        d.amount = 1f;
        d.addition = new DCLevIncrease { lev = 2, amount = 0.5f };
        d.multiply = new DCLevIncrease { lev = 10, amount = 1.5f };
        // The expected value reads as 12 additions of 0.5 (one per 2 levels up to 25) and two
        // multiplications by 1.5 (one per 10 levels), so 1.5 squared gives 2.25.
        Assert.Equal((1 + 12 * 0.5) * 2.25, d.GetLevelToIncrease(25));

        // Each case sets a new cost on the same object: addBase with powBase, addBase alone,
        // powBase alone, then a plain cost.
        d.cost = new DCDoubleCost(DCCostType.coin, 10) { addBase = 2, powBase = 1.5 };
        Assert.Equal(19, d.GetCost(2));
        d.cost = new DCDoubleCost(DCCostType.coin, 10) { addBase = 2 };
        Assert.Equal(16, d.GetCost(3));
        d.cost = new DCDoubleCost(DCCostType.coin, 100) { powBase = 2 };
        Assert.Equal(800, d.GetCost(3));
        d.cost = new DCDoubleCost(DCCostType.coin, 100);
        Assert.Equal(300, d.GetCost(4));
        // SpeedCost from level 0 to 3 comes to 450 in total for the plain cost of 100.
        Assert.Equal(450, d.SpeedCost(0, 3).Amount);
        // The cap of 250 holds GetCost(4) below its uncapped 300.
        d.cost.maxAmount = 250;
        Assert.Equal(250, d.GetCost(4));
    }

    [Fact]
    public void CatsSumFlatBeforePercentAndHousesFollowLevel()
    {
        BuildScene();
        Ud.devLevel["dev002"] = 1;
        // dev001 is removed and set again at level 10; Refresh then gives 13 cats a second with
        // dev002 at level 1.
        Ud.devLevel.Remove("dev001");
        Ud.devLevel["dev001"] = 10;
        CatGenerator.Instance.Refresh();
        Assert.Equal(13, CatGenerator.Instance.deltaCat);

        Transform houses = Host.Find("Houses/houses1").transform;
        // For each dev001 level, the house count under houses1 is checked after 2.1 seconds of
        // game time: 3, 9, 27 and 8 give 1, 2, 3 and 1 houses, so the count also drops when the
        // level falls.
        int[] levels = { 3, 9, 27, 8 }, counts = { 1, 2, 3, 1 };
        for (int i = 0; i < levels.Length; i++)
        {
            Ud.devLevel["dev001"] = levels[i];
            Host.Run(2.1f);
            Assert.Equal(counts[i], houses.childCount);
        }
    }
}

public class TreasureTests : EconomyTestBase
{
    [Fact]
    public void TreasureMenuListsRowsThenGemButtonAndMarksFollowGems()
    {
        BuildScene();
        Transform rows = Host.Find("TreasureMenu/parentObj").transform;
        // Seven treasure rows (indexes 0 to 6) and, as the eighth child, a Text labelled Buy gems.
        Assert.Equal(8, rows.childCount);
        Assert.Equal("Boots <color=yellow>LV 0</color>", Text("TreasureMenu/parentObj/0/nameText"));
        Assert.Equal("Golden coin <color=yellow>LV 0</color>", Text("TreasureMenu/parentObj/6/nameText"));
        Assert.Equal("Buy gems", rows.GetChild(7).GetComponent<Text>().text);
        Assert.False(Host.Find("TreasureMenu/parentObj/0/upgradableMark").activeSelf);

        // With 12 gems, upgradable marks show on rows 0, 1 and 3 only, and are hidden for the rows
        // costing more.
        Add(DCCostType.gem, 12);
        bool[] marks = { true, true, false, true, false, false, false };
        for (int i = 0; i < marks.Length; i++)
            Assert.Equal(marks[i], Host.Find("TreasureMenu/parentObj/" + i + "/upgradableMark").activeSelf);
    }

    [Fact]
    public void BoostIconsPackOwnedTreasuresInFixedOrder()
    {
        BuildScene();
        BoostSymbolField field = BoostSymbolField.Instance;
        Ud.treasureLevel["treasureA004"] = 1;
        Ud.treasureLevel["treasureA001"] = 1;
        // Refresh places the owned icons one after another; with two treasures owned, drink takes
        // the first slot and boots the second.
        field.Refresh();
        Assert.Equal(Vector3.zero, field.drink.transform.localPosition);
        Assert.Equal(new Vector3(0.3f, -0.02f, 0), field.boots.transform.localPosition);
        Assert.False(field.temple.activeSelf || field.arbeit.activeSelf || field.coin.activeSelf || field.catnip.activeSelf);

        // With all six owned, each icon sits at step i, (0.3 × i, -0.02 × i), in the order temple,
        // drink, arbeit, boots, coin, catnip.
        for (int i = 1; i <= 6; i++)
            Ud.treasureLevel["treasureA00" + i] = 1;
        field.Refresh();
        GameObject[] order = { field.temple, field.drink, field.arbeit, field.boots, field.coin, field.catnip };
        for (int i = 0; i < order.Length; i++)
            Assert.Equal(new Vector3(0.3f * i, -0.02f * i, 0), order[i].transform.localPosition);
    }

    [Fact]
    public void CatItemMaxesAndRevealsTheNextItem()
    {
        BuildScene();
        CatButton cat1 = Host.Find("CatMenu/cat001").GetComponent<CatButton>();
        // A cat item at level 0 shows a grey icon and its activate button, and the next item is
        // hidden.
        Assert.Equal(new Color(0.3f, 0.3f, 0.3f, 1f), cat1.icon.color);
        Assert.True(cat1.activeBtn.activeSelf);
        Assert.False(Host.Find("CatMenu/cat002").activeSelf);

        // A level costs the coins shown; without them the press does nothing.
        cat1.ButtonAct_LevelUp();
        Assert.Equal(0, (int)Ud.catLevel["cat001"]);
        Add(DCCostType.coin, 150);
        // The level costs 100 of the 150 coins. It turns the icon white, shows the get button and
        // reveals cat002 but not cat003.
        cat1.ButtonAct_LevelUp();
        Assert.Equal(50, Ud.coin);
        Assert.Equal("Cat tower LV 1(Max1)", cat1.name.text);
        Assert.Equal(Color.white, cat1.icon.color);
        Assert.True(cat1.getBtn.activeSelf);
        Assert.True(Host.Find("CatMenu/cat002").activeSelf);
        Assert.False(Host.Find("CatMenu/cat003").activeSelf);
    }

    [Fact]
    public void CoinIncomeCompoundsCoinPerTreasures()
    {
        BuildScene();
        Add(DCCostType.cat, 10);
        // The quest level and the two treasures together give 10 coins per tick.
        Ud.treasureLevel["treasureA002"] = 1;
        Ud.treasureLevel["treasureB001"] = 1;
        Row<QuestButton>("QuestMenu", 0).ButtonAct_Levelup();
        Assert.Equal(10, CoinGenerator.Instance.deltaCoin);

        // At level 3, treasureA002 gives a coin factor of 1.2 × 1.2, checked to 6 places, and the
        // tick amount becomes 11.
        Ud.treasureLevel["treasureA002"] = 3;
        CoinGenerator.Instance.Refresh();
        Assert.Equal(1.2 * 1.2, CoinGenerator.Instance.coinPer, 6);
        Assert.Equal(11, CoinGenerator.Instance.deltaCoin);
    }

    [Fact]
    public void TreasureCostAndLevelAmount()
    {
        TreasureData t = new TreasureData { amount = 10f, increase = 5f };
        t.cost = new DCDoubleCost(DCCostType.gem, 3) { addBase = 2 };
        Assert.Equal(9, t.GetCost(3));
        // A timer treasure ignores addBase and costs its base of 3 at level 3, where the normal
        // cost is 9.
        t.isTimerTreasure = true;
        Assert.Equal(3, t.GetCost(3));
        t.isTimerTreasure = false;
        t.cost = new DCDoubleCost(DCCostType.gem, 10) { powBase = 2 };
        Assert.Equal(80, t.Cost(3).Amount);
        t.cost = new DCDoubleCost(DCCostType.gem, 100);
        Assert.Equal(150, t.GetCost(5));
        t.cost.maxAmount = 120;
        Assert.Equal(120, t.GetCost(5));

        // Levels 0 and 1 both give the base amount of 10, and level 3 gives 20 with increase 5. A
        // base of 0.1 is kept at level 0.
        Assert.Equal(10, t.GetLevelToAmount(0));
        Assert.Equal(10, t.GetLevelToAmount(1));
        Assert.Equal(20, t.GetLevelToAmount(3));
        t.amount = 0.1f;
        Assert.Equal(0.1, t.GetLevelToAmount(0));
    }
}
