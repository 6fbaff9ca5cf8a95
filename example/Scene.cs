using System;
using System.Collections.Generic;
using HutongGames.PlayMaker;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// What Unity and the scene file would do: makes the scene's objects, GameControl first, with a few
/// data entries of its own. Each part of the game adds its objects in its own file.
/// </summary>
public static partial class Scene
{
    public static Transform UIAnchor;
    public static PlayMakerFSM Fsm;
    public static PrefabProvider Prefabs;
    public static SpriteProvider Sprites;

    public static void Build()
    {
        Camera cam = Host.Build<Camera>("Main Camera");
        cam.tag = "MainCamera";
        Host.Build<EventSystem>("EventSystem");
        UIAnchor = Host.Build("UIAnchor", null).transform;
        UIAnchor.tag = "UIAnchor";

        GameControl control = Host.Build("GameControl", null, typeof(GameControl), typeof(PlayMakerFSM)).GetComponent<GameControl>();
        Fsm = control.fsm;
        Fsm.AddState("main");

        Prefabs = Host.Build<PrefabProvider>("PrefabProvider");
        Prefabs.prefabs = new List<GameObject>();
        Sprites = Host.Build<SpriteProvider>("SpriteProvider");
        Sprites.sprites = new List<Sprite>();
        foreach (string name in Enum.GetNames(typeof(DCCostType)))
            Sprites.sprites.Add(new Sprite { name = name });

        UIMsg msg = Host.Build<UIMsg>("UIMsg");
        msg.okMsgPrefab = Host.Prefab<UIMsgSlot>("okMsg").gameObject;
        msg.noMsgPrefab = Host.Prefab<UIMsgSlot>("noMsg").gameObject;

        BuildMessages();
        BuildQuests();
        BuildDevs();
        BuildTreasures();
        BuildCats();
        BuildAchievements();
        BuildField();
        BuildDefense();
    }

    /// <summary>
    /// A state-machine action that calls act and finishes, as a PlayMaker "call method" action.
    /// </summary>
    public static FsmStateAction Do(Action act)
    {
        return new CallAction { act = act };
    }

    class CallAction : FsmStateAction
    {
        public Action act;

        public override void OnEnter()
        {
            act();
            Finish();
        }
    }

    /// <summary>
    /// An area whose box is read (placing cannons, the mecha mouse's path), so it does not take taps.
    /// </summary>
    static BoxCollider2D Area(string name, Transform parent, Vector3 pos, Vector2 size)
    {
        BoxCollider2D area = Host.Build(name, parent, typeof(BoxCollider2D)).GetComponent<BoxCollider2D>();
        area.transform.position = pos;
        area.size = size;
        area.enabled = false;
        return area;
    }

    /// <summary>
    /// One child object per variant of a DCTab (out of the scene too when the tab is a prefab's).
    /// </summary>
    static void AddTabs(DCTab tab, params string[] names)
    {
        foreach (string name in names)
            Host.Build(name, tab.transform);
    }

    static partial void BuildMessages();
    static partial void BuildQuests();
    static partial void BuildDevs();
    static partial void BuildTreasures();
    static partial void BuildCats();
    static partial void BuildAchievements();
    static partial void BuildField();
    static partial void BuildDefense();
}
