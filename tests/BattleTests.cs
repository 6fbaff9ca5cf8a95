/*
 * Drives a conquest battle through the scene and checks what each stage leaves in user data, on
 * screens and in the background. Each test calls BuildScene first. It then moves the game either
 * by the main state machine's "BATTLE" event and messages sent to scene objects, or by calling
 * BattleControl directly. Rewards are measured as differences from values read just before the
 * fighting starts, so earlier totals do not matter.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The conquest battle as the example scene joins it: the main state machine's battle states,
/// BattleStartManager, BattleControl with the cannons, BattleResultManager and BGControl.
/// </summary>
public class BattleTests : TestBase
{
    static UserData Ud => DataClass.Instance.userData;
    static BattleControl Battle => BattleControl.Instance;

    /// <summary>
    /// The start screen as it shows at that conquest count; closing it outside the battle states
    /// changes nothing.
    /// </summary>
    static GameObject ShowStartScreen(int conquestCount)
    {
        Ud.ConquestCount = conquestCount;
        GameObject start = Host.Find("BattleStart");
        start.SetActive(true);
        start.SetActive(false);
        return start;
    }

    [Fact]
    public void ConquestRunsFromStartScreenThroughBattleToResultAndBack()
    {
        BuildScene();
        GameControl.Instance.fsm.SendEvent("BATTLE");
        GameObject start = Host.Find("BattleStart");
        Assert.True(start.activeSelf);
        // The scene starts at a conquest count of 9, so the screen names the next conquest. A win
        // then raises the count to 10, while a loss keeps it at 9.
        Assert.Equal("Town #10", Text("BattleStart/conquestName"));
        Assert.Equal("Enemy grade <color=yellow>1</color>", Text("BattleStart/enemyGradeText"));
        Assert.Equal("50", Text("BattleStart/playerChance"));
        Assert.Equal("bg-town-1(Clone)", Background());
        Assert.Equal(2, Battle.enemyCannonList.Count);

        // Which first-strike marker shows depends on BoostState.isPreAtt, so the assertion takes
        // its path from that value rather than fixing one.
        start.SendMessage("TextDisplay");
        Assert.True(Host.Find(BoostState.isPreAtt ? "BattleStart/playerFirst" : "BattleStart/enemyFirst").activeSelf);
        Host.Run(1.1f);
        Assert.Equal("battleStart-end", start.GetComponent<Animator>().currentStateName);
        start.SendMessage("CloseObject");
        Assert.Equal("battle", GameControl.Instance.fsm.ActiveStateName);
        Assert.True(Battle.isBattle);
        // These are read once the battle state is entered, so the differences below hold only what
        // the battle paid.
        double coin = Ud.coin, cat = Ud.cat, leaf = Ud.leaf;

        // This allows at most 60 steps of 0.5 s, which is 30 s of game time, and stops as soon as
        // isBattle drops.
        for (int i = 0; i < 60 && Battle.isBattle; i++)
            Host.Run(0.5f);
        Assert.False(Battle.isBattle);
        Assert.Equal(10, Ud.ConquestCount);
        Assert.Equal(1, Ud.realConquestCount);
        Assert.Equal(1, Ud.todayConquestScore);
        // GetWinReward(9): 10000 coins, 1000 cats and 1 leaf, with 100 coins and 1 leaf per broken cannon.
        Assert.Equal(10200.0, Ud.coin - coin);
        Assert.Equal(1000.0, Ud.cat - cat);
        Assert.Equal(3.0, Ud.leaf - leaf);
        Assert.True(Host.Find("BattleResult/winSelect/win").activeSelf);
        Assert.Equal("10K", Text("BattleResult/winSelect/win/winCoinText"));
        Assert.Equal("1K", Text("BattleResult/winSelect/win/winCatText"));
        // Two enemy cannons at 100 coins each give this 200, which is the part of the 10200 above
        // the 10000 win reward.
        Assert.Equal("200", Text("BattleResult/killCoinText"));
        Assert.Equal("bg-base(Clone)", Background());
        Assert.Empty(Battle.enemyCannonList);
        Assert.Equal(2, CannonManager.cannonList.Count);
        Assert.True(CannonManager.cannonList[0].GetHP() > 0 && CannonManager.cannonList[1].GetHP() > 0);

        Host.Find("BattleResult").SendMessage("BackEvent");
        Assert.Equal("main", GameControl.Instance.fsm.ActiveStateName);
    }

    [Fact]
    public void BossMarkShowsBeforeEveryTenthConquest()
    {
        BuildScene();
        // 19 comes before the twentieth conquest, so the mark shows; 10 comes before the eleventh,
        // so it does not.
        Assert.True(ShowStartScreen(19).transform.Find("bossMarkObj").gameObject.activeSelf);
        Assert.False(ShowStartScreen(10).transform.Find("bossMarkObj").gameObject.activeSelf);
        Assert.Equal("main", GameControl.Instance.fsm.ActiveStateName);
    }

    [Fact]
    public void BattleFaceFollowsThousandsClampedToFour()
    {
        // The face number is the thousands plus one, capped at 4. So 0 gives 1, 2500 gives 2 + 1 =
        // 3 and 3000 gives 4, while 9999 would give 10 but stays at 4.
        int[] counts = { 0, 2500, 3000, 9999 };
        string[] faces = { "battle-face1", "battle-face3", "battle-face4", "battle-face4" };
        BuildScene();
        for (int i = 0; i < counts.Length; i++)
        {
            Image face = ShowStartScreen(counts[i]).transform.Find("battleFaceImage").GetComponent<Image>();
            Assert.Equal(faces[i], face.sprite.name);
        }
    }

    [Fact]
    public void HitThatBreaksAnEnemyCannonPaysItsCrackReward()
    {
        BuildScene();
        Battle.InitConquestBattle();
        Battle.StartConquestBattle();
        CannonManager.Instance.CannonFireStop();
        CannonInfo enemy = Battle.enemyCannonList[0];
        Vector3 pos = enemy.transform.position;
        double coin = Ud.coin, leaf = Ud.leaf;

        // The first hit of 20 leaves 30, so this enemy cannon started at 50. It still stands, so
        // no crack reward is paid yet.
        Battle.HitBall(pos, 20, false, 1, false, 0);
        Assert.Equal(30.0, enemy.GetHP());
        Assert.Equal(0.0, Battle.cannonCrackRewardCoin);
        // The next 30 brings the cannon to 0 and its State to 1. The crack reward of 100 coins and
        // 1 leaf is held in BattleControl and reaches user data at once.
        Battle.HitBall(pos, 30, false, 1, false, 0);
        Assert.Equal(1, enemy.State);
        Assert.Equal(100.0, Battle.cannonCrackRewardCoin);
        Assert.Equal(1.0, Battle.cannonCrackRewardLeaf);
        Assert.Equal(100.0, Ud.coin - coin);
        Assert.Equal(1.0, Ud.leaf - leaf);
        // An area hit on the player's side hits every standing cannon there.
        Battle.HitBall(pos, 5, false, 2, true, 0);
        Assert.Equal(45.0, CannonManager.cannonList[0].GetHP());
        Assert.Equal(195.0, CannonManager.cannonList[1].GetHP());
    }

    [Fact]
    public void BattleWithNoCannonsOfThePlayersIsLost()
    {
        BuildScene();
        // Emptying the roster and redisplaying leaves the player with no cannons on the field.
        Ud.cannonList.Clear();
        CannonManager.Instance.DisplayCannon();
        GameControl.Instance.fsm.SendEvent("BATTLE");
        Host.Find("BattleStart").SendMessage("CloseObject");
        // A single frame after the start screen closes is enough to end the battle as a loss.
        Host.Frame();
        Assert.False(Battle.isBattle);
        Assert.True(Host.Find("BattleResult/winSelect/lose").activeSelf);
        Assert.False(Host.Find("BattleResult/winSelect/win").activeSelf);
        Assert.Equal(9, Ud.ConquestCount);
        Assert.Equal("bg-base(Clone)", Background());
    }
}
