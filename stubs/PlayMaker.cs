// Plain stand-in for PlayMaker (HutongGames.PlayMaker and PlayMakerFSM), not PlayMaker itself:
// named states, each a list of actions and a map from event to next state. Entering a state calls
// each action's OnEnter, then OnUpdate every frame until it calls Finish; when every action of the
// state has finished, the state's "FINISHED" transition (if any) is taken.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace HutongGames.PlayMaker
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActionCategoryAttribute : Attribute
    {
        public string Category { get; }
        public ActionCategoryAttribute(string category) { Category = category; }
    }

    public abstract class FsmStateAction
    {
        public bool Finished { get; internal set; }

        public virtual void Reset() { }
        public virtual void OnEnter() { }
        public virtual void OnUpdate() { }
        public virtual void OnExit() { }

        public void Finish() { Finished = true; }
    }

    public static class FsmTime
    {
        public static float RealtimeSinceStartup => Time.realtimeSinceStartup;
    }
}

public class PlayMakerFSM : MonoBehaviour
{
    sealed class State
    {
        public string Name;
        public readonly List<HutongGames.PlayMaker.FsmStateAction> Actions = new List<HutongGames.PlayMaker.FsmStateAction>();
        public readonly Dictionary<string, string> Transitions = new Dictionary<string, string>();
    }

    const string FinishedEvent = "FINISHED";
    readonly Dictionary<string, State> states = new Dictionary<string, State>();
    string firstState;
    State active;
    int version, depth;

    public string ActiveStateName => active?.Name;

    State GetOrAdd(string name)
    {
        if (!states.TryGetValue(name, out var s))
        {
            s = new State { Name = name };
            states[name] = s;
            firstState ??= name;
        }
        return s;
    }

    /// <summary>Adds a state (or more actions to an existing one); each action's Reset is called.</summary>
    public void AddState(string name, params HutongGames.PlayMaker.FsmStateAction[] actions)
    {
        var s = GetOrAdd(name);
        foreach (var a in actions)
        {
            a.Reset();
            s.Actions.Add(a);
        }
    }

    public void AddTransition(string from, string evt, string to)
    {
        GetOrAdd(from).Transitions[evt] = to;
        GetOrAdd(to);
    }

    /// <summary>Leaves the current state (OnExit) and enters the named one.</summary>
    public void SetState(string name)
    {
        if (!states.TryGetValue(name, out var next))
        {
            Debug.LogError("PlayMakerFSM: no state " + name);
            return;
        }
        if (depth > 100) { Debug.LogError("PlayMakerFSM: too many transitions in a row at " + name); return; }
        depth++;
        try
        {
            if (active != null)
                foreach (var a in active.Actions.ToArray()) a.OnExit();
            active = next;
            int v = ++version;
            foreach (var a in next.Actions) a.Finished = false;
            foreach (var a in next.Actions.ToArray())
            {
                a.OnEnter();
                if (version != v) return;
            }
            CheckFinished(v);
        }
        finally { depth--; }
    }

    /// <summary>Follows the current state's transition for that event; an event with none changes nothing.</summary>
    public void SendEvent(string eventName)
    {
        if (active != null && eventName != null && active.Transitions.TryGetValue(eventName, out var to))
            SetState(to);
    }

    void CheckFinished(int v)
    {
        if (version != v || active == null) return;
        foreach (var a in active.Actions) if (!a.Finished) return;
        SendEvent(FinishedEvent);
    }

    void Start()
    {
        if (active == null && firstState != null) SetState(firstState);
    }

    void Update()
    {
        if (active == null) return;
        int v = version;
        bool any = false;
        foreach (var a in active.Actions.ToArray())
        {
            if (a.Finished) continue;
            any = true;
            a.OnUpdate();
            if (version != v) return;
        }
        if (any) CheckFinished(v);
    }
}
