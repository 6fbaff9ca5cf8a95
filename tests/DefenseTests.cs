/*
 * Plays the defense game through the scene: it enters with the "DEFENSE" event, lets the mecha
 * mouse walk while cannons fire, and deals damage directly with HitMechaMouse. Stage number and
 * enemy HP live in the user's defenseGameData, and the tests check that the HP text, gauge, smoke
 * objects and state machine follow them. StartDefense stops the fire and sets isAttack, so each
 * hit a test makes is the only change to HP. Game over is reached two ways here: the mouse
 * reaching the end line, and a stage cleared after the countdown has run out.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The defense game as the example scene joins it: DefenseBattleControl, the mecha mouse, the HP
/// bar, the countdown and the main state machine's defense states.
/// </summary>
public class DefenseTests : TestBase
{
    static DefenseBattleControl Battle => DefenseBattleControl.Instance;
    static DefenseGameData Dg => DataClass.Instance.userData.defenseGameData;

    static MechaMouseInfo Mouse()
    {
        // The mouse is looked up anew on each call because after a game over none is left, and
        // this then returns null.
        return Host.Find("Defense/DefenseBattleControl/parentObj").GetComponentInChildren<MechaMouseInfo>();
    }

    static void StartDefense()
    {
        BuildScene();
        GameControl.Instance.fsm.SendEvent("DEFENSE");
        // Cannon balls still in flight would change the HP the rules below look at.
        Battle.DefenseFireStop();
        Battle.isAttack = true;
    }

    [Fact]
    public void DefenseBattleFiresAtTheWalkingMouseAndClearsTheStage()
    {
        BuildScene();
        GameObject mark = Host.Find("Defense/DefenseButton/getMarkObj");
        Assert.True(mark.activeInHierarchy);

        GameControl.Instance.fsm.SendEvent("DEFENSE");
        Assert.True(Battle.IsBattle);
        Assert.True(DefenseLefTimeCountUI.isStart);
        Assert.False(mark.activeSelf);
        Assert.Equal((int)DCAchievementState.Done, DataClass.Instance.userData.GetFlag("DEFENSE"));
        Assert.False(Host.Find("Defense/AdBox").activeSelf);
        Assert.Equal(BoostState.GetMaxCannonNum(), CannonManager.defenseCannonList.Count);
        Assert.True(CannonManager.defenseCannonList.Count > 0);

        MechaMouseInfo mouse = Mouse();
        Assert.True(mouse.isAlive);
        Assert.Equal(1000.0, Dg.EnemyRemainHP);
        float startX = mouse.transform.position.x;
        Host.Run(2.5f);
        Assert.True(mouse.transform.position.x < startX);
        // The cannons fire at it: the HP text and the gauge follow.
        Assert.True(Dg.EnemyRemainHP < 1000.0);
        // The text is the remaining HP cut by SizedString(5) over the stage's full 1000. The
        // gauge's x scale is the same ratio, so 600 left would give 0.6.
        Assert.Equal(Dg.EnemyRemainHP.SizedString(5) + "/1000",
            Host.Find("Defense/DefenseGameUI/hpText").GetComponent<UnityEngine.UI.Text>().text);
        Assert.Equal((float)(Dg.EnemyRemainHP / 1000), Host.Find("Defense/DefenseGameUI/gauge").transform.localScale.x, 4);

        // A hit far above the HP clears stage 0. The stage becomes 1 with 2000 HP, the first
        // defense achievement counts one step, and a live mouse stands again.
        Battle.HitMechaMouse(1000000, false);
        Assert.Equal("defenseClear", GameControl.Instance.fsm.ActiveStateName);
        Assert.Equal(1, Dg.StageNum);
        Assert.Equal(2000.0, Dg.EnemyRemainHP);
        Assert.Equal(1.0, DCAchievementManager.Instance.GetAchieveEntityByName("achvDef-01").currentStep);
        Assert.True(Mouse().isAlive);
    }

    [Fact]
    public void StageIsClampedTo0Through300()
    {
        BuildScene();
        // The setter clamps, so 350 is stored as 300, and the stage achievement follows the stored
        // value.
        Dg.StageNum = 350;
        Assert.Equal(300, Dg.StageNum);
        Assert.Equal(300.0, DCAchievementManager.Instance.GetAchieveEntityByName("achvDef-12").currentStep);
        // Clearing the top stage does not go past 300; HP resets to that stage's value from
        // appData.
        Battle.DefenseStageClear();
        Assert.Equal(300, Dg.StageNum);
        Assert.Equal(DataClass.Instance.appData.GetDefenseEnemyHP(300), Dg.EnemyRemainHP);
        Dg.StageNum = -5;
        Assert.Equal(0, Dg.StageNum);
    }

    [Fact]
    public void HitsLowerHpToZeroWithSmokeByQuartersAndTheGauge()
    {
        StartDefense();
        MechaMouseInfo mouse = Mouse();
        Transform gauge = Host.Find("Defense/DefenseGameUI/gauge").transform;
        Assert.All(mouse.smokeObj, s => Assert.False(s.activeSelf));

        // 1000 HP: 600 left shows one smoke, 400 two, 100 three.
        int[] smokes = { 1, 2, 3 };
        double[] hits = { 400, 200, 300 };
        for (int i = 0; i < hits.Length; i++)
        {
            Battle.HitMechaMouse(hits[i], i == 0);
            // From 1000 HP the hits leave 600, 400 and 100, which are at or below three quarters,
            // a half and a quarter.
            Assert.Equal(smokes[i], System.Array.FindAll(mouse.smokeObj, s => s.activeSelf).Length);
        }
        Assert.Equal(100.0, Dg.EnemyRemainHP);
        Assert.Equal(0.1f, gauge.localScale.x, 3);

        // Hits while not attacking do nothing; an overkill stops at 0 and clears the stage.
        Battle.isAttack = false;
        Battle.HitMechaMouse(50, false);
        Assert.Equal(100.0, Dg.EnemyRemainHP);
        Battle.isAttack = true;
        double cleared = -1;
        // cleared starts at -1 and keeps only the first value, so the next stage's HP cannot
        // overwrite the 0 the overkill set.
        Dg.OnEnemyRemainHPChange.OnAction += hp => { if (cleared < 0) cleared = hp; };
        Battle.HitMechaMouse(5000, true);
        Assert.Equal(0.0, cleared);
        Assert.Equal(1, Dg.StageNum);
    }

    [Fact]
    public void GameOverAtTheEndLineShowsTheEndScreen()
    {
        StartDefense();
        Host.Run(1f);
        Assert.Equal("defenseStart", GameControl.Instance.fsm.ActiveStateName);
        // At speed 2 the mouse reaches the end line within 8 s; after the first 1 s the game was
        // still running.
        Mouse().moveSpeed = 2f;
        Host.Run(8f);
        Assert.Equal("defenseOver", GameControl.Instance.fsm.ActiveStateName);
        Assert.Equal(0, Dg.StageNum);
        Assert.False(Battle.IsBattle);
        Assert.Empty(CannonManager.defenseCannonList);
        Assert.Null(Mouse());
        GameObject final = Host.Find("Defense/SoloMain/DefenseFinalUI");
        Assert.True(final.activeSelf);
        Assert.Equal(string.Format(Localization.Get("defenseEndDesc"), 300), final.GetComponent<DefenseFinalUI>().endText.text);
        // This also fails if the localized text loses its placeholder, which the equality above
        // would not catch, since both sides would match.
        Assert.Contains("300", final.GetComponent<DefenseFinalUI>().endText.text);
        Assert.True(Host.Find("Defense/DefenseGameUI/bgObj").activeSelf);

        final.SendMessage("BackEvent");
        Assert.Equal("main", GameControl.Instance.fsm.ActiveStateName);
        Assert.False(Host.Find("Defense/DefenseGameUI").activeSelf);
        Assert.True(Host.Find("Defense/DefenseButton").activeSelf);
        Assert.False(Host.Find("Defense/DefenseButton/getMarkObj").activeSelf);
    }

    [Fact]
    public void GameOverWhenFiringStartsWithTheCountdownOver()
    {
        BuildScene();
        DefenseLefTimeCountUI count = Host.Find("Defense/DefenseGameUI/DefenseLefTimeCountUI").GetComponent<DefenseLefTimeCountUI>();
        // The time is set before entering, so the countdown starts from 2 s and shows "00:02".
        count.defenseTime = 2f;
        GameControl.Instance.fsm.SendEvent("DEFENSE");
        Assert.True(DefenseLefTimeCountUI.isStart);
        Assert.Equal("00:02", count.leftTimeText.text);

        Host.Run(2.1f);
        Assert.False(DefenseLefTimeCountUI.isStart);
        Assert.Equal("00:00", count.leftTimeText.text);
        // Running out of time ends nothing on its own.
        Assert.Equal("defenseStart", GameControl.Instance.fsm.ActiveStateName);

        // The mouse still falls, but the next stage does not start firing.
        Battle.HitMechaMouse(1000000, false);
        Assert.Equal("defenseOver", GameControl.Instance.fsm.ActiveStateName);
        // Unlike a game over at the end line, this keeps the cleared stage, 1, and still removes
        // the mouse and stops firing.
        Assert.Equal(1, Dg.StageNum);
        Assert.Null(Mouse());
        Assert.False(Battle.isAttack);
    }
}
