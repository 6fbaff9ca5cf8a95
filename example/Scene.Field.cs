using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The field and the conquest battle: the battle control, the camera's control, the scarecrow, the
/// cat crowd, the cannons (cannonList [0, 101]), the king cannons (canonKing001 owned) with their
/// data and menu rows, the background, the field's input, the battle start and result screens, the
/// battle button and the battle states. Save data: conquest count 9 (the next one is a boss).
/// </summary>
public static partial class Scene
{
    static partial void BuildField()
    {
        UserData ud = DataClass.Instance.userData;
        ud.cannonList.AddRange(new[] { 0, 101 });
        ud.ConquestCount = 9;
        ud.cannonKingList["canonKing001"] = 3;
        for (int i = 1; i <= 4; i++)
            Sprites.sprites.Add(new Sprite("battle-face" + i));

        // Before CannonManager: its OnEnable subscribes to BattleControl.Instance.
        BattleControl battle = Host.Build<BattleControl>("Battle");
        battle.enemyArea = Area("enemyArea", battle.transform, new Vector3(0f, 3f, 0f), new Vector2(5f, 1.5f));

        Camera.main.gameObject.AddComponent<MainCamControl>();
        MainCamControl.Instance.minX = -3f;
        MainCamControl.Instance.maxX = 3f;

        // Everything below is filled while the field is inactive, then it starts at once.
        GameObject field = Host.Build("Field", null);
        field.SetActive(false);
        Transform root = field.transform;

        // Effects go back to their pool once played; the ball lands 0.6 s after it is fired.
        CannonBallControl ball = Host.Prefab<CannonBallControl>("ball");
        ball.arrowMoveTime = 0.6f;
        ball.parabola = 1.5f;
        ball.fireFxPrefab = Fx(ball.fireFxPrefab, "hitFx");

        CannonInfo cannon = Host.Prefab<CannonInfo>("cannon");
        UnityEngine.Object.Destroy(cannon.cannonBallPrefab);
        cannon.cannonBallPrefab = ball.gameObject;
        CannonFx fx = cannon.gameObject.AddComponent<CannonFx>();
        fx.fireFxAnchor = cannon.transform;
        fx.fireFxPrefab = Fx(null, "fireFx");
        fx.breakFxPrefab = Fx(null, "breakFx");
        fx.buildFxPrefab = Fx(null, "buildFx");
        fx.levelUpFxPrefab = Fx(null, "levelUpFx");
        fx.levelUpMinorFxPrefab = Fx(null, "levelUpMinorFx");
        Prefabs.prefabs.Add(cannon.gameObject);
        Prefabs.prefabs.Add(Fx(null, "ptc-atkBuff-big"));

        // A tap on the scarecrow reaches its Clicked.
        ScarecrowManager scarecrow = Host.Build("Scarecrow", root, typeof(ScarecrowManager), typeof(Animator), typeof(BoxCollider2D), typeof(ClickLog)).GetComponent<ScarecrowManager>();
        scarecrow.transform.position = new Vector3(-1.5f, 0.5f, 0f);
        scarecrow.GetComponent<BoxCollider2D>().size = new Vector2(1f, 2f);

        CatCrowdManager crowd = Host.Build<CatCrowdManager>("CatCrowd", root);
        UnityEngine.Object.Destroy(crowd.catPrefab);
        crowd.catPrefab = Host.Prefab("cat");

        CannonManager cannons = Host.Build<CannonManager>("CannonManager", root);
        cannons.parentObj = new GameObject[0];
        cannons.cannonFireInterval = 2f;
        cannons.cManager.crowdAreaCollider = Area("crowdArea", cannons.cManager.transform, new Vector3(0f, -2.5f, 0f), new Vector2(5f, 2f));

        // Data entries register in their Awake, when the holder starts.
        GameObject dataHolder = Host.Build("CannonKingData", null);
        dataHolder.SetActive(false);
        CannonKingData[] kings = new CannonKingData[5];
        for (int i = 0; i < kings.Length; i++)
        {
            string id = "canonKing00" + (i + 1);
            CannonKingData data = Host.Build<CannonKingData>(id, dataHolder.transform);
            data.id = id;
            data.name = id + "-name";
            data.desc = id + "-desc";
            data.sName = id + "-sName";
            data.sDesc = id + "-sDesc";
            data.unit = (i == 1 || i == 4) ? "" : "%";
            data.amount = (i == 1 || i == 4) ? 1 : 10;
            data.increase = (i == 1 || i == 4) ? 1 : 5;
            data.maxLevel = 10;
            data.cost = new DCDoubleCost(DCCostType.leaf, 10) { addBase = 5 };
            UnityEngine.Object.Destroy(data.cannonBallPrefab);
            data.cannonBallPrefab = ball.gameObject;
            kings[i] = data;
        }
        dataHolder.SetActive(true);

        KingCannonField kingField = Host.Build<KingCannonField>("KingCannonField", root);
        kingField.kingCannon = new GameObject[5];
        for (int i = 0; i < 5; i++)
        {
            GameObject king = Host.Build("kingCannon" + (i + 1), kingField.transform, typeof(Animator), typeof(CannonInfo));
            king.transform.position = new Vector3(-2f + i, -0.5f, 0f);
            CannonInfo info = king.GetComponent<CannonInfo>();
            UnityEngine.Object.Destroy(info.cannonBallPrefab);
            info.cannonBallPrefab = ball.gameObject;
            king.SetActive(false);
            kingField.kingCannon[i] = king;
        }

        Host.Build<BGControl>("BG", root);
        Host.Build<FieldClickHandler>("FieldClickHandler", root);

        // The cannon-king menu: one row per king.
        GameObject menu = Host.Build("CannonKingMenu", root);
        for (int i = 0; i < kings.Length; i++)
        {
            CannonKingVCatButton row = Host.Build<CannonKingVCatButton>("row" + (i + 1), menu.transform);
            UnityEngine.Object.Destroy(row.ckd.gameObject);
            row.ckd = kings[i];
            AddTabs(row.buttonTab, "make", "upgrade", "max");
            Host.Build<Image>("icon", row.iconAnchor);
            row.cost = new[] { Host.Build<DCCostControl>("cost", row.transform) };
        }

        // The screens start hidden; the battle states show them.
        GameObject start = Host.Build("BattleStart", root, typeof(BattleStartManager), typeof(Animator));
        BattleStartManager startManager = start.GetComponent<BattleStartManager>();
        startManager.preAttText = new[] { Host.Build<Text>("playerChance", start.transform), Host.Build<Text>("enemyChance", start.transform) };
        startManager.preAttObj = new[] { Host.Build("playerFirst", start.transform), Host.Build("enemyFirst", start.transform) };
        startManager.coinAnim = Host.Build<Animator>("coin", start.transform);
        AddTabs(startManager.firstAttackTypeTab, "normal", "forced");
        start.SetActive(false);
        start.transform.SetParent(null);

        GameObject result = Host.Build("BattleResult", root, typeof(BattleResultManager), typeof(BackToMainEvent));
        result.GetComponent<BackToMainEvent>().eventName = "BACK";
        BattleResultManager resultManager = result.GetComponent<BattleResultManager>();
        AddTabs(resultManager.winSelect, "win", "lose");
        foreach (Text text in new[] { resultManager.winCoinText, resultManager.winCatText, resultManager.winLeafText })
            text.transform.SetParent(resultManager.winSelect.transform.Find("win"), false);
        result.SetActive(false);
        result.transform.SetParent(null);
        UnityEngine.Object.Destroy(battle.battleResult.gameObject);
        battle.battleResult = resultManager;

        GameObject button = Host.Build("BattleButton", root, typeof(ButtonToMainEvent));
        button.GetComponent<ButtonToMainEvent>().eventName = "BATTLE";

        field.SetActive(true);
        cannons.DisplayCannon();

        Fsm.AddState("main", Do(() => button.SetActive(true)));
        Fsm.AddTransition("main", "BATTLE", "battleStart");
        Fsm.AddState("battleStart",
            Do(() => button.SetActive(false)),
            Do(battle.InitConquestBattle),
            Do(() => start.SetActive(true)));
        Fsm.AddTransition("battleStart", "NEXT", "battle");
        Fsm.AddState("battle", Do(battle.StartConquestBattle));
        Fsm.AddTransition("battle", "BACK", "main");
    }

    /// <summary>
    /// An effect prefab (in place of the one the host filled in): it goes back to the "fx" pool
    /// half a second after it pops, as the game's particle effects do.
    /// </summary>
    static GameObject Fx(GameObject filled, string name)
    {
        if (filled != null)
            UnityEngine.Object.Destroy(filled);
        return Host.Prefab(name, typeof(FxLife));
    }

    class FxLife : MonoBehaviour
    {
        float endTime;

        void OnEnable()
        {
            endTime = Time.time + 0.5f;
        }

        void Update()
        {
            if (Time.time > endTime)
                PoolManagerUtility.Despawn("fx", transform, false);
        }
    }

    /// <summary>
    /// What a field object's own click script would do (none is in src): say it was clicked.
    /// </summary>
    class ClickLog : MonoBehaviour
    {
        void Clicked()
        {
            Console.WriteLine(name + ": Clicked");
        }
    }
}
