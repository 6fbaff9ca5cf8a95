/*
 * Tests of the mission menu, mission marks and achievement entities, each starting from a scene
 * built by TestBase. OpenMenu builds the scene and starts the MissionMenu object. WinConquest
 * drives a full battle through the game's state machine to raise the conquest count that the
 * normal missions track. The tests then read slot texts, which child objects are active and
 * UserData balances to check progress, claiming, the marks and the daily reset.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// Missions as the example scene joins them: the mission menu with its slots and tabs, the mission
/// marks and the auto-battle mark; then the achievement rules.
/// </summary>
public class MissionTests : TestBase
{
    const string Menu = "UIAnchor/MissionMenu";
    static UserData Ud => DataClass.Instance.userData;
    /// <summary>
    /// Returns null for an id with no entity, as StepCompletesAtTheGoalOnce checks for achvOld-01.
    /// </summary>
    static DCAchievementEntity Entity(string id) => DCAchievementManager.Instance.GetAchieveEntityByName(id);

    static T Slot<T>(string page, string id) where T : MissionSlot
    {
        // Slots live under pageTab/<page>/<id>, for example pageTab/defenseTabAnchor/achvDef-02.
        return Host.Find(Menu + "/pageTab/" + page + "/" + id).GetComponent<T>();
    }

    /// <summary>
    /// Uses activeInHierarchy, so a slot inside an inactive tab reads as hidden even when the slot
    /// itself is active.
    /// </summary>
    static bool Shows(string path) => Host.Find(path).activeInHierarchy;

    static void OpenMenu()
    {
        BuildScene();
        GameObjectProvider.Instance.StartupObject("MissionMenu", null);
        Host.Frame();
    }

    /// <summary>
    /// A conquest won through the main state machine's battle states, after wins conquests won
    /// before it; the mission menu opens again afterwards.
    /// </summary>
    static void WinConquest(int wins)
    {
        // The count is set to one below the target, so a single won battle reaches it;
        // WinConquest(9) brings it to 10.
        Ud.realConquestCount = wins;
        GameControl.Instance.fsm.SendEvent("BATTLE");
        Host.Find("BattleStart").SendMessage("CloseObject");
        // Runs up to 60 half-second steps, 30 seconds of game time, and stops as soon as the
        // battle ends.
        for (int i = 0; i < 60 && BattleControl.Instance.isBattle; i++)
            Host.Run(0.5f);
        // Fails here if the battle did not end in a win within that time.
        Assert.Equal(wins + 1, Ud.realConquestCount);
        Host.Find("BattleResult").SendMessage("BackEvent");
        // The battle result leaves the menu closed, so it is started again before the slots are
        // read.
        GameObjectProvider.Instance.StartupObject("MissionMenu", null);
        Host.Frame();
    }

    [Fact]
    public void DefenseMissionIsClaimedOnceItsStageIsReached()
    {
        OpenMenu();
        MissionDefenseSlot slot = Slot<MissionDefenseSlot>("defenseTabAnchor", "achvDef-02");
        // Tab 1 is the defense tab.
        Host.Find(Menu).SendMessage("ButtonAct_TabSelect", 1);
        Assert.True(Shows(Menu + "/pageTab/defenseTabAnchor/achvDef-02/progressTab/progress"));

        // Stage 5 reaches achvDef-02's goal of 5, so the slot switches from progress to getReward
        // without another frame.
        Ud.defenseGameData.StageNum = 5;
        Assert.True(Shows(Menu + "/pageTab/defenseTabAnchor/achvDef-02/progressTab/getReward"));
        Assert.Equal("<color=yellow>5</color>/5", slot.progressText.text);
        Assert.Equal("Defense: stage 5", slot.nameText.text);

        double leaf = Ud.leaf;
        slot.ButtonAct_GetReward();
        Assert.Equal(leaf + 10, Ud.leaf);
        // The claim also counts toward missionCompleteCount, which RankUI/missions shows.
        Assert.Equal(1, (int)Ud.missionCompleteCount);
        Assert.Equal("Rewarded!", Host.Find("UIAnchor/okMsg(Clone)/msgText").GetComponent<UnityEngine.UI.Text>().text);
        Assert.NotNull(Host.Find("UIAnchor/getLeaf(Clone)"));
        Assert.Equal("1", Host.Find("RankUI/missions").GetComponent<UnityEngine.UI.Text>().text);
        Assert.True(Shows(Menu + "/pageTab/defenseTabAnchor/achvDef-02/progressTab/done"));
        // A second press pays nothing.
        slot.ButtonAct_GetReward();
        Assert.Equal(leaf + 10, Ud.leaf);

        // An unknown id shows tab 2; the tabs switch the scroll content.
        Host.Find(Menu).SendMessage("ButtonAct_TabSelect", 0);
        Assert.True(Shows(Menu + "/pageTab/normalTabAnchor/achvOld-01/progressTab/done"));
        Assert.False(Shows(Menu + "/pageTab/defenseTabAnchor"));
        Assert.Equal("normalTabAnchor", MissionMenuUI.Instance.scrollrect.content.name);
        Host.Find(Menu).SendMessage("ButtonAct_TabSelect", 1);
        Assert.Equal("defenseTabAnchor", MissionMenuUI.Instance.scrollrect.content.name);
    }

    [Fact]
    public void MissionMarksFollowClaimableMissionsByTagFromTipCountTen()
    {
        OpenMenu();
        const string main = "UIAnchor/Hud/MissionButton/getMarkObj";
        Ud.defenseGameData.StageNum = 1;
        // Stage 1 completes achvDef-01 at once, but the HUD mark stays hidden until the tip count
        // is 10.
        Assert.True(Entity("achvDef-01").isComplete);
        Assert.False(Shows(main));

        // Sends the tip count as the string "10" to the Save object; after this the claimable
        // defense mission shows both the HUD mark and the defense tab mark.
        Host.Find("Save").SendMessage("TipCount", "10");
        Assert.True(Shows(main));
        Assert.True(Shows(Menu + "/defenseTabMark/getMarkObj"));
        Assert.False(Shows(Menu + "/normalTabMark/getMarkObj"));

        // The tenth conquest won completes mission01 (10/10); mission02 goes to 10/100.
        WinConquest(9);
        Assert.Equal("<color=yellow>10</color>/10", Slot<MissionSlot>("normalTabAnchor", "mission01").progressText.text);
        Assert.Equal("<color=yellow>10</color>/100", Slot<MissionSlot>("normalTabAnchor", "mission02").progressText.text);
        Assert.True(Shows(Menu + "/normalTabMark/getMarkObj"));
        Slot<MissionSlot>("normalTabAnchor", "mission01").ButtonAct_GetReward();
        // With mission01 claimed the normal tab has nothing left to claim, while the HUD mark
        // still follows the unclaimed achvDef-01.
        Assert.False(Shows(Menu + "/normalTabMark/getMarkObj"));
        Assert.True(Shows(main));

        Slot<MissionDefenseSlot>("defenseTabAnchor", "achvDef-01").ButtonAct_GetReward();
        Assert.False(Shows(main));
        Assert.False(Shows(Menu + "/defenseTabMark/getMarkObj"));
    }

    [Fact]
    public void AutoBattleMarkGoesForGoodOnTheAutoBattleTimerSetting()
    {
        BuildScene();
        GameObject button = Host.Find("UIAnchor/Hud/AutoBattleButton");
        GameObject mark = Host.Find("UIAnchor/Hud/AutoBattleButton/getMarkObj");
        Assert.True(mark.activeSelf);

        // A change to another setting leaves the mark in place.
        SettingData.Instance.OnSettingChange.doAction("bgmVolume");
        Assert.True(mark.activeSelf);
        SettingData.Instance.OnSettingChange.doAction("autoBattleTimer");
        Assert.False(mark.activeSelf);
        button.SetActive(false);
        // Turning the button off and on again does not bring the mark back.
        button.SetActive(true);
        Assert.False(mark.activeSelf);
    }

    [Fact]
    public void StepCompletesAtTheGoalOnce()
    {
        BuildScene();
        DCAchievementEntity e = Entity("achvDef-03");
        Assert.Null(Entity("achvOld-01"));
        int completed = 0;
        DCAchievementManager.Instance.OnAchieveComplete.OnAction += name => { Assert.Equal("achvDef-03", name); completed++; };

        e.SetStep(9);
        Assert.False(e.isComplete);
        Assert.Equal(0, e.lastCompleteDay);
        // 12 is past the goal of 10, so the step is held at 10 and the completion time is set to
        // the current Unix seconds.
        e.SetStep(12);
        Assert.True(e.isComplete);
        Assert.Equal(10, e.currentStep);
        Assert.InRange(e.lastCompleteDay, System.DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 5, System.DateTimeOffset.UtcNow.ToUnixTimeSeconds());
        // A further step after completion raises no second OnAchieveComplete.
        e.SetStep(20);
        Assert.Equal(1, completed);
    }

    [Fact]
    public void ClaimHidesOnTheDayOfCompletionAndResetsAfterADayPassed()
    {
        OpenMenu();
        MissionSlot slot = Slot<MissionSlot>("normalTabAnchor", "mission01");
        DCAchievementEntity e = Entity("mission01");
        // 99 earlier wins plus this one give 100 conquests, which completes both mission01 (goal
        // 10) and mission02 (goal 100).
        WinConquest(99);
        slot.ButtonAct_GetReward();
        // On the day of completion a claim hides the entity and sets its step back to 0.
        Assert.True(e.isHidden);
        Assert.Equal(0, e.currentStep);
        Assert.True(Shows(Menu + "/pageTab/normalTabAnchor/mission01/progressTab/done"));

        DCAchievementEntity e2 = Entity("mission02");
        // Moves mission02's completion time back two days (86400 seconds each). The claim then
        // still pays 20 gems, but the entity comes back unhidden and incomplete, with its progress
        // showing.
        e2.lastCompleteDay -= 2 * 86400;
        double gem = Ud.gem;
        Slot<MissionSlot>("normalTabAnchor", "mission02").ButtonAct_GetReward();
        Assert.Equal(gem + 20, Ud.gem);
        Assert.False(e2.isHidden);
        Assert.False(e2.isComplete);
        Assert.True(Shows(Menu + "/pageTab/normalTabAnchor/mission02/progressTab/progress"));
    }
}
