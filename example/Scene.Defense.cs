using System;
using UnityEngine;

/// <summary>
/// The defense game: the battle control with its spawn, start and end areas, the mecha mouse
/// prefab, the defense HP bar with its countdown, the end screen in the "SoloMain" area, the
/// defense button with its mark, the field's floating texts, the ad box, and the defense states.
/// </summary>
public static partial class Scene
{
    static partial void BuildDefense()
    {
        Transform root = Host.Build("Defense", null).transform;

        // The mouse appears in the start area on the right and walks left to the end line.
        DefenseBattleControl battle = Host.Build<DefenseBattleControl>("DefenseBattleControl", root);
        battle.spawnArea = Area("spawnArea", battle.transform, new Vector3(6f, 3f, 0f), new Vector2(2f, 2f));
        battle.startSpawnArea = Area("startSpawnArea", battle.transform, new Vector3(6f, 3f, 0f), new Vector2(1f, 1f));
        battle.endSpawnArea = Area("endSpawnArea", battle.transform, new Vector3(-6f, 3f, 0f), new Vector2(1f, 6f));

        MechaMouseInfo mouse = Host.Prefab<MechaMouseInfo>("mechaMouse");
        mouse.gameObject.AddComponent<Animator>();
        mouse.moveSpeed = 0.1f;
        mouse.expoFxPrefab = Fx(mouse.expoFxPrefab, "expoFx");
        mouse.targetArea = Host.Prefab("targetArea", typeof(BoxCollider2D)).GetComponent<BoxCollider2D>();
        mouse.targetArea.transform.SetParent(mouse.transform, false);
        mouse.targetArea.size = new Vector2(1f, 1f);
        mouse.targetArea.enabled = false;
        mouse.smokeObj = new GameObject[3];
        for (int i = 0; i < mouse.smokeObj.Length; i++)
        {
            mouse.smokeObj[i] = Host.Prefab("smoke" + (i + 1));
            mouse.smokeObj[i].transform.SetParent(mouse.transform, false);
        }
        Prefabs.prefabs.Add(mouse.gameObject);

        // The panel area first: the HP bar looks it up when it is enabled.
        SoloUIManager solo = Host.Build<SoloUIManager>("SoloMain", root);

        // The HP bar and the countdown show during a defense battle only.
        DefenseGameUI gameUI = Host.Build<DefenseGameUI>("DefenseGameUI", root);
        DefenseLefTimeCountUI countUI = Host.Build<DefenseLefTimeCountUI>("DefenseLefTimeCountUI", gameUI.transform);
        countUI.defenseTime = 150f;
        gameUI.gameObject.SetActive(false);

        GameObject finalUI = Host.Build("DefenseFinalUI", solo.transform, typeof(DefenseFinalUI), typeof(BackToMainEvent));
        finalUI.GetComponent<BackToMainEvent>().eventName = "BACK";
        finalUI.SetActive(false);

        // The main screen's defense button; its mark is up to date each time main shows it.
        GameObject button = Host.Build("DefenseButton", root, typeof(ButtonToMainEvent), typeof(DefenseGetMarkDisplay));
        button.GetComponent<ButtonToMainEvent>().eventName = "DEFENSE";
        button.SetActive(false);

        FieldMsg fieldMsg = Host.Build<FieldMsg>("FieldMsg", root);
        UnityEngine.Object.Destroy(fieldMsg.msgPrefab);
        fieldMsg.msgPrefab = Host.Prefab<UnityEngine.UI.Text>("fieldMsgText").gameObject;

        Host.Build<AdBoxControl>("AdBox", root);

        Fsm.AddState("main", Do(() => button.SetActive(true)));
        Fsm.AddTransition("main", "DEFENSE", "defenseStart");
        Fsm.AddState("defenseStart",
            Do(battle.StartDefenseBattle),
            Do(() => BGControl.Instance.StageDefenseGame()),
            Do(() => button.SetActive(false)),
            Do(() => gameUI.gameObject.SetActive(true)),
            Do(battle.InitDefenseStage),
            Do(battle.StartDefenseStage),
            Do(battle.DefenseFireStart));
        Fsm.AddState("defenseClear",
            Do(battle.DefenseStageClear),
            Do(battle.StartDefenseStage),
            Do(battle.DefenseFireStart));
        Fsm.AddState("defenseOver",
            Do(battle.DefenseFireStop),
            Do(battle.DestroyMechaMouse),
            Do(battle.DestroyDefenseCannon),
            Do(battle.EndDefenseBattle),
            Do(battle.EndDefenseStage),
            Do(() => solo.OpenUI(finalUI)));
        Fsm.AddState("defenseEnd",
            Do(solo.CloseUI),
            Do(() => gameUI.gameObject.SetActive(false)),
            Do(() => BGControl.Instance.StageChange(false)),
            Do(() => CannonManager.Instance.CannonFireStart()));
        foreach (string state in new[] { "defenseStart", "defenseClear" })
        {
            Fsm.AddTransition(state, "CLEAR", "defenseClear");
            Fsm.AddTransition(state, "GAMEOVER", "defenseOver");
        }
        Fsm.AddTransition("defenseOver", "BACK", "defenseEnd");
        Fsm.AddTransition("defenseEnd", "FINISHED", "main");
    }
}
