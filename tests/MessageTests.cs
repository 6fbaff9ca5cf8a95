/*
 * Exercises the scene's UI: pop-up messages and a delayed toast opened by button messages, the
 * score screen's numbers and upload, the countdown to the next midnight on the PDT clock, the
 * PMTransition state that clears screens, and the frame-time and drag-threshold utilities. Most
 * steps act by SendMessage to scene objects or by GameObjectProvider's StartupObject and
 * QuitObject. They then read texts and active flags, and the sounds, uploaded scores and GUI text
 * that Host records. Left sets the countdown's private target time by reflection to control how
 * much time remains. Transit adds one transition state per ending to the scene's state machine.
 */
using System;
using System.Reflection;
using HutongGames.PlayMaker.Actions;
using UnityEngine;
using Xunit;

/// <summary>
/// Messages, toasts, scores, the daily countdown, the screen flow and the utilities as the example
/// scene joins them; then the pop position, the toast's real-time mode, the countdown's formats and
/// day rollover, and the transition's three endings.
/// </summary>
public class MessageTests : TestBase
{
    [Fact]
    public void PopUpsShowOneAtATimeAtTheRectsLeftEdge()
    {
        BuildScene();
        Host.Find("UIAnchor/Hud/SampleOk").SendMessage("ButtonAct_Self");
        // The message's x is the button rect's left edge: 200 − 0.5 × 200 = 100.
        GameObject ok = Host.Find("UIAnchor/okMsg(Clone)");
        Assert.Equal("OKOK", Text("UIAnchor/okMsg(Clone)/msgText"));
        // SampleOk: x 200, width 200, pivot 0.5.
        Assert.Equal(new Vector3(100f, 300f, 0f), ok.transform.position);

        Host.Find("UIAnchor/Hud/SampleNo").SendMessage("ButtonAct_Self");
        // Opening the second message hides the first, so only one is shown at a time.
        Assert.False(ok.activeSelf);
        Assert.Equal("NoNo", Text("UIAnchor/noMsg(Clone)/msgText"));
        Assert.Equal(440f, Host.Find("UIAnchor/noMsg(Clone)").transform.position.x);
    }

    [Fact]
    public void DelayedToastShowsOnceAfterItsDelayAndViewsFillIn()
    {
        BuildScene();
        Host.Run(0.5f);
        Assert.Null(Host.Find("UIAnchor/toast(Clone)"));
        // Nothing showed at 0.5 s and the toast is up by 1.1 s, so the welcome delay falls in
        // between.
        Host.Run(0.6f);
        Assert.Equal("Welcome back!", Text("UIAnchor/toast(Clone)/msgText"));
        Host.Frame();
        // A frame later the WelcomeToast object that made the toast is gone, so the toast shows
        // only once.
        Assert.Null(Host.Find("UIAnchor/Hud/WelcomeToast"));
        Host.Find("UIAnchor/toast(Clone)").SendMessage("PopSound");
        Assert.Contains("pop", Host.Sounds);

        // Real-time mode.
        MsgSimpleTextDelayed later = Host.Build<MsgSimpleTextDelayed>("later", Scene.UIAnchor);
        // The last argument asks for real-time mode. With a 0.3 s delay the object is still there
        // at 0.2 s and gone by 0.4 s.
        later.Init(0.3f, "later", "", true);
        Host.Run(0.2f);
        Assert.NotNull(Host.Find("UIAnchor/later"));
        Host.Run(0.2f);
        Assert.Null(Host.Find("UIAnchor/later"));
        // There are now two simple texts: the welcome toast and the one "later" made.
        Assert.Equal(2, Scene.UIAnchor.GetComponentsInChildren<MsgSimpleText>().Length);

        MsgTownLvUp lvUp = Host.Build<MsgTownLvUp>("lvUp");
        foreach (DCTab tab in new[] { lvUp.nameTab, lvUp.imageTab })
            for (int i = 0; i < 3; i++) Host.Build("v" + i, tab.transform);
        lvUp.Init(1, 2);
        Assert.Equal("Lv3", lvUp.levelupText.text);
        // Init(1, 2) reads "Lv3" and shows child v1 in both tabs while hiding v0.
        Assert.True(Host.Find("lvUp/nameTab/v1").activeSelf && Host.Find("lvUp/imageTab/v1").activeSelf);
        Assert.False(Host.Find("lvUp/imageTab/v0").activeSelf);
    }

    [Fact]
    public void ScoresShowAfterTheDayCheckAndUpload()
    {
        BuildScene();
        UserData ud = DataClass.Instance.userData;
        ud.devLevel["dev001"] = 1200;
        ud.realConquestCount = 12345;
        ud.todayConquestScore = 4321;
        ud.missionCompleteCount = 1000;
        GameObjectProvider.Instance.StartupObject("ScoreScreen", null);
        // The screen shows the numbers with thousands separators, while the upload below sends the
        // raw values.
        Assert.Equal("1,200", Text("UIAnchor/ScoreScreen/devScoreText"));
        Assert.Equal("12,345", Text("UIAnchor/ScoreScreen/conquestScoreText"));
        Assert.Equal("4,321", Text("UIAnchor/ScoreScreen/todayConquestScoreText"));
        Assert.Equal("1,000", Text("UIAnchor/ScoreScreen/missionScoreText"));

        Host.Find("UIAnchor/ScoreScreen").SendMessage("ButtonAct_UploadScore");
        Assert.Equal(1200, Host.Scores["devTotalLevel"]);
        Assert.Equal(12345, Host.Scores["conquestCount"]);
        Assert.Equal(4321, Host.Scores["todayConquestScore"]);
        Assert.Equal(1000, Host.Scores["missionComplete"]);

        // A day later today's score is back to 0.
        ud.pdtCheckTime -= 86400;
        // Quitting and starting again reruns the day check. It finds the last check a day old and
        // resets today's score.
        GameObjectProvider.Instance.QuitObject("ScoreScreen");
        GameObjectProvider.Instance.StartupObject("ScoreScreen", null);
        Assert.Equal("0", Text("UIAnchor/ScoreScreen/todayConquestScoreText"));
    }

    static float Left(LeftTimeToPDTUI ui, double secondsLeft)
    {
        // The countdown's target midnight, set secondsLeft ahead of the PDT clock.
        DateTime pdt = DateTime.Now - DataClass.Instance.timeDiffToPDT;
        // zeroTime is private, so it is set by reflection.
        typeof(LeftTimeToPDTUI).GetField("zeroTime", BindingFlags.NonPublic | BindingFlags.Instance)
            .SetValue(ui, pdt.AddSeconds(secondsLeft));
        Host.Run(1.05f);
        return ui.leftTimeGauge.localScale.x;
    }

    [Fact]
    public void CountdownShowsWholeSecondsInBothFormatsAndRollsOverAtMidnight()
    {
        BuildScene();
        GameObjectProvider.Instance.StartupObject("ScoreScreen", null);
        LeftTimeToPDTUI ui = Host.Find("UIAnchor/ScoreScreen/Countdown").GetComponent<LeftTimeToPDTUI>();

        // Over an hour h:mm:ss, else mm:ss; seconds are cut, never ":60".
        float gauge = Left(ui, 2 * 3600 + 5 * 60 + 9.6);
        Assert.Equal("2:05:09", ui.leftTimeText.text);
        Assert.InRange(gauge, (86400f - 7510f) / 86400f - 1e-4f, (86400f - 7509f) / 86400f + 1e-4f);
        Left(ui, 119.6);
        Assert.Equal("01:59", ui.leftTimeText.text);

        // Past midnight the next one is the target.
        DateTime pdt = DateTime.Now - DataClass.Instance.timeDiffToPDT;
        // This is the time from now to the next PDT midnight. That is the target the countdown
        // must pick once its own target is 30 s past.
        double left = (pdt.Date.AddDays(1) - pdt).TotalSeconds;
        gauge = Left(ui, -30);
        // The 1e-3 tolerance is about 86 s of a day.
        Assert.InRange(gauge, (86400 - left) / 86400 - 1e-3, (86400 - left) / 86400 + 1e-3);
        Assert.Matches(@"^(\d+:\d\d:\d\d|\d\d:\d\d)$", ui.leftTimeText.text);
    }

    static PMTransition Transit(string state, bool dontClear, bool forcedDisable)
    {
        PMTransition t = new PMTransition();
        Scene.Fsm.AddState(state, t);
        t.quitExceptObj = new[] { "Hud", "storyNote" };
        t.dontClear = dontClear;
        t.forcedDisable = forcedDisable;
        return t;
    }

    [Fact]
    public void TransitionQuitsDisablesOrKeepsTheOpenScreens()
    {
        BuildScene();
        GameObjectProvider provider = GameObjectProvider.Instance;
        provider.prefabs.Add(Host.Prefab("popup"));
        GameObject score = Host.Find("UIAnchor/ScoreScreen");
        GameObject note = Host.Find("UIAnchor/storyNote");
        GameObject transition = Host.Find("UIAnchor/transition");

        // The story note opens with its flag set, so QuestButton opens it once.
        provider.StartupObject("storyNote", "s-a-01");
        Assert.Equal(1, DataClass.Instance.userData.GetFlag("s-a-01"));

        foreach (string ending in new[] { "dontClear", "disable", "quit" })
        {
            provider.StartupObject("ScoreScreen", null);
            provider.StartupObject("popup", null);
            GameObject popup = Host.Find("UIAnchor/popup");
            Transit(ending, ending == "dontClear", ending == "disable");
            Scene.Fsm.SetState(ending);
            // The transition screen shows at once and is still up, with the score screen, at 0.1
            // s. By 0.2 s it is gone and the ending has been applied.
            Assert.True(transition.activeSelf);
            Host.Run(0.1f);
            Assert.True(transition.activeSelf && score.activeSelf);
            Host.Run(0.1f);
            Assert.False(transition.activeSelf);
            Assert.True(note.activeSelf && Host.Find("UIAnchor/Hud").activeSelf);
            Assert.Equal(ending == "dontClear", score.activeSelf);
            Assert.Equal(ending == "dontClear", popup != null && popup.activeSelf);
            // dontClear keeps the score screen and popup open. disable hides them, but the popup
            // still exists. quit destroys the popup, which then compares equal to null.
            Assert.Equal(ending != "quit", popup != null);
            // A surviving popup is quit so the next ending opens it anew.
            if (popup != null)
                provider.QuitObject(popup);
        }

        // The Hud's score button sends its event to the main state machine.
        Scene.Fsm.SetState("main");
        Host.Find("UIAnchor/Hud/ScoreButton").SendMessage("ButtonAct");
        Assert.Equal("toScore", Scene.Fsm.ActiveStateName);
        // After 0.2 s the transition has passed and the score screen is open.
        Host.Run(0.2f);
        Assert.True(score.activeSelf);
    }

    [Fact]
    public void UtilitiesShowFrameTimeAndSetTheDragThreshold()
    {
        // The dpi is set before BuildScene so 400 dpi is in place when the scene starts.
        Screen.dpi = 400f;
        BuildScene();
        Host.Run(1f);
        // The pattern takes 10 to 19.9 ms at 60 to 69 fps, which fits frames of about 16.7 ms.
        Assert.Matches(@"^1\d\.\d ms \(6\d fps\)$", Host.GuiText);
        // 0.5 cm x 400 dpi / 2.54 = 78.7, cut to 78.
        Assert.Equal(78, UnityEngine.EventSystems.EventSystem.current.pixelDragThreshold);
    }
}
