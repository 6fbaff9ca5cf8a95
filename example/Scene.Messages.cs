using System;
using System.Collections.Generic;
using HutongGames.PlayMaker.Actions;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Messages, scores and screen flow: the screen provider with its screens (transition, storyNote,
/// scores with the daily countdown, the always-on Hud with the sample pop-ups, the auto-battle mark
/// and a delayed welcome toast), the toaster, settings, score upload, leaderboard, the utilities,
/// and the score states. Then the missions: their definitions, the mission menu and its marks, and
/// the mission states. Every screen change goes through a 0.15 s transition that closes the open
/// screens but the Hud.
/// </summary>
public static partial class Scene
{
    static readonly string[] KeepOpen = { "Hud" };

    static partial void BuildMessages()
    {
        GameObjectProvider provider = Host.Build<GameObjectProvider>("GameObjectProvider");
        provider.screens = new List<GameObject>();
        provider.prefabs = new List<GameObject>();

        ToasterMessage toaster = Host.Build<ToasterMessage>("ToasterMessage");
        UnityEngine.Object.Destroy(toaster.msgPrefab);
        toaster.msgPrefab = Host.Prefab<MsgSimpleText>("toast").gameObject;
        Host.Build<SettingData>("SettingData");
        Host.Build<ScoreUpload>("ScoreUpload");
        Host.Build<SocialManager>("SocialManager");

        Host.Build<FPSDisplay>("FPSDisplay");
        GCCollect gc = Host.Build<GCCollect>("GCCollect");
        gc.intervalCamOnMode = 10f;
        gc.intervalCamOffMode = 30f;
        Host.Find("EventSystem").AddComponent<PhysicalDragThreshold>();

        provider.screens.Add(HiddenScreen("transition", null));
        Text note = Host.Build<Text>("storyNote", UIAnchor);
        note.text = "A new page of the town's story";
        note.gameObject.SetActive(false);
        provider.screens.Add(note.gameObject);

        // The scores screen, with the time left to the daily reset of today's score.
        ScoreUploadUI scores = Host.Build<ScoreUploadUI>("ScoreScreen", UIAnchor);
        LeftTimeToPDTUI countdown = Host.Build<LeftTimeToPDTUI>("Countdown", scores.transform);
        countdown.updateInterval = 1f;
        MsgCloseButton(scores.transform);
        scores.gameObject.SetActive(false);
        provider.screens.Add(scores.gameObject);

        // The Hud stays through every screen change.
        GameObject hud = HiddenScreen("Hud", null);
        hud.SetActive(true);
        provider.screens.Add(hud);
        SampleMsg ok = Host.Build<SampleMsg>("SampleOk", hud.transform);
        ok.isOk = true;
        ok.transform.position = new Vector3(200f, 300f, 0f);
        ((RectTransform)ok.transform).sizeDelta = new Vector2(200f, 60f);
        SampleMsg no = Host.Build<SampleMsg>("SampleNo", hud.transform);
        no.transform.position = new Vector3(500f, 300f, 0f);
        ((RectTransform)no.transform).sizeDelta = new Vector2(120f, 60f);
        Host.Build<AutoBattleGetMarkDisplay>("AutoBattleButton", hud.transform);
        GameObject scoreButton = Host.Build("ScoreButton", hud.transform, typeof(ButtonToMainEvent));
        scoreButton.GetComponent<ButtonToMainEvent>().eventName = "SCORE";
        MsgSimpleTextDelayed welcome = Host.Build<MsgSimpleTextDelayed>("WelcomeToast", hud.transform);
        welcome.destroyTime = 1f;
        welcome.msg = "Welcome back!";
        welcome.sound = "pop";

        Fsm.AddTransition("main", "SCORE", "toScore");
        MsgTransitionState("toScore");
        Fsm.AddTransition("toScore", "FINISHED", "scoreOpen");
        Fsm.AddState("scoreOpen", Do(() => GameObjectProvider.Instance.StartupObject("ScoreScreen", null)));
        Fsm.AddTransition("scoreOpen", "BACK", "toMain");
        MsgTransitionState("toMain");
        Fsm.AddTransition("toMain", "FINISHED", "main");
    }

    static partial void BuildAchievements()
    {
        Prefabs.prefabs.Add(Host.Prefab("getGem"));
        Prefabs.prefabs.Add(Host.Prefab("getLeaf"));

        // Built inactive so each definition has its fields before its Awake registers it.
        GameObject defs = Host.Build("Achievements", null);
        defs.SetActive(false);
        int[] stages = { 1, 5, 10, 20, 30, 50, 70, 100, 150, 200, 250, 300 };
        for (int i = 0; i < stages.Length; i++)
            MissionDef(defs.transform, string.Format("achvDef-{0:00}", i + 1), 1, stages[i], DCCostType.leaf, 5 * (i + 1));
        MissionDef(defs.transform, "mission01", 0, 10, DCCostType.gem, 5);
        MissionDef(defs.transform, "mission02", 0, 100, DCCostType.gem, 20);
        defs.SetActive(true);

        // The menu reads the achievements when enabled, so it is built inactive and opened later.
        MissionMenuUI menu = Host.Build<MissionMenuUI>("MissionMenu", UIAnchor);
        menu.gameObject.SetActive(false);
        GameObjectProvider.Instance.screens.Add(menu.gameObject);
        // The page group holds the two pages: the chosen tab's page shows, and it is the scroll content.
        menu.normalTabAnchor.SetParent(menu.pageTab.transform, false);
        menu.defenseTabAnchor.SetParent(menu.pageTab.transform, false);
        menu.scrollrect = menu.pageTab.gameObject.AddComponent<ScrollRect>();
        // "achvOld-01" is a slot left for a mission no longer defined.
        menu.missionSlot = new MissionSlot[] {
            MissionRow<MissionSlot>(menu.normalTabAnchor, "mission01"),
            MissionRow<MissionSlot>(menu.normalTabAnchor, "mission02"),
            MissionRow<MissionSlot>(menu.normalTabAnchor, "achvOld-01") };
        menu.defenseMissionSlot = new MissionSlot[stages.Length];
        for (int i = 0; i < stages.Length; i++)
            menu.defenseMissionSlot[i] = MissionRow<MissionDefenseSlot>(menu.defenseTabAnchor, string.Format("achvDef-{0:00}", i + 1));
        Host.Build<MissionGetMarkDisplay>("normalTabMark", menu.transform).filterTag = 0;
        Host.Build<MissionGetMarkDisplay>("defenseTabMark", menu.transform).filterTag = 1;
        MsgCloseButton(menu.transform);

        // The main screen's mission button; its mark (any tag) is enabled once the game has started.
        GameObject missionButton = Host.Build("MissionButton", Host.Find("UIAnchor/Hud").transform,
            typeof(ButtonToMainEvent), typeof(MissionGetMarkDisplay));
        missionButton.GetComponent<ButtonToMainEvent>().eventName = "MISSION";
        missionButton.GetComponent<MissionGetMarkDisplay>().filterTag = -1;
        missionButton.SetActive(false);

        Fsm.AddState("main", Do(() => missionButton.SetActive(true)));
        Fsm.AddTransition("main", "MISSION", "toMission");
        Fsm.AddTransition("scoreOpen", "MISSION", "toMission");
        MsgTransitionState("toMission");
        Fsm.AddTransition("toMission", "FINISHED", "missionOpen");
        Fsm.AddState("missionOpen", Do(() => GameObjectProvider.Instance.StartupObject("MissionMenu", null)));
        Fsm.AddTransition("missionOpen", "SCORE", "toScore");
        Fsm.AddTransition("missionOpen", "BACK", "toMain");
    }

    static GameObject HiddenScreen(string name, Transform parent)
    {
        GameObject obj = Host.Build(name, parent ?? UIAnchor);
        obj.SetActive(false);
        return obj;
    }

    static void MsgCloseButton(Transform screen)
    {
        Host.Build("CloseButton", screen, typeof(ButtonToMainEvent)).GetComponent<ButtonToMainEvent>().eventName = "BACK";
    }

    /// <summary>
    /// A state that plays the screen transition: 0.15 s of the transition screen, then every open
    /// screen but the Hud closes. The fields are set after AddState, whose Reset gives the defaults.
    /// </summary>
    static void MsgTransitionState(string name)
    {
        PMTransition t = new PMTransition();
        Fsm.AddState(name, t);
        t.quitExceptObj = KeepOpen;
    }

    static void MissionDef(Transform parent, string name, int tag, double goal, DCCostType rewardType, double reward)
    {
        DCAchievementOriginalData data = Host.Build<DCAchievementOriginalData>(name, parent);
        data.achieveName = name;
        data.isLocalAchieve = true;
        data.localAchieveTag = tag;
        data.achieveDesc = name + "-desc";
        data.goalStep = goal;
        data.reward = new DCDoubleCost(rewardType, reward);
        data.achieveSprite = new Sprite { name = tag == 1 ? "achvDef" : "mission" };
    }

    static T MissionRow<T>(Transform page, string id) where T : MissionSlot
    {
        T slot = Host.Build<T>(id, page);
        slot.achieveId = id;
        ((RectTransform)slot.transform).sizeDelta = new Vector2(600f, 120f);
        AddTabs(slot.progressTab, "progress", "getReward", "done");
        return slot;
    }
}
