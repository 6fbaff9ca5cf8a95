// The host's side of the engine stand-in (not Unity's API): steps frames, resets the scene and
// the stand-in's statics, builds scene objects and prefabs, finds objects by path, and holds the
// values the host sets or reads back (pointer over UI, mouse, sounds played, GUI text, scores).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Host
    {
        /// <summary>Set by the host: whether the pointer is over a UI element (EventSystem.IsPointerOverGameObject).</summary>
        public static bool PointerOverUI { get; set; }

        /// <summary>Names of the clips played (AudioSource.PlayClipAtPoint), in order.</summary>
        public static List<string> Sounds { get; } = new List<string>();

        /// <summary>The text of the last GUI.Label.</summary>
        public static string GuiText { get; set; }

        /// <summary>Best reported score per leaderboard (Social.ReportScore).</summary>
        public static Dictionary<string, long> Scores { get; } = new Dictionary<string, long>();

        /// <summary>The scene's root objects (inactive ones too), in creation order.</summary>
        public static IReadOnlyList<GameObject> Roots => Engine.s_Roots.Where(g => !g.m_Destroyed).ToList();

        /// <summary>
        /// One frame of 1/60 s: pending Start (creation order), FixedUpdate per 0.02 s of game time,
        /// Update, coroutines, LateUpdate, OnGUI, then destroyed objects leave the scene and the
        /// mouse state becomes the previous frame's.
        /// </summary>
        public static void Frame() => Engine.Frame();

        /// <summary>Frames until that much game time has passed.</summary>
        public static void Run(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds * 60.0 - 1e-4);
            for (int i = 0; i < frames; i++) Engine.Frame();
        }

        /// <summary>Empties the scene (no messages; old objects compare equal to null) and resets the stand-in's statics.</summary>
        public static void Reset()
        {
            Engine.Reset();
            Time.Reset();
            Input.Reset();
            Screen.Reset();
            Application.isEditor = false;
            EventSystems.EventSystem.current = null;
            Random.InitState(0);
            Resources.Reset();
            PointerOverUI = false;
            Sounds.Clear();
            GuiText = null;
            Scores.Clear();
        }

        /// <summary>The mouse as the host sees it (screen point, left button held).</summary>
        public static void SetMouse(Vector3 screenPos, bool pressed)
        {
            Input.mousePosition = screenPos;
            Input.s_Pressed = pressed;
        }

        /// <summary>
        /// A scene object (RectTransform) carrying T. Each unset serialized field of type GameObject,
        /// Transform, RectTransform, Text, Image or a game MonoBehaviour gets a new child named after
        /// the field (recursively for game components, no type twice on a path, 4 levels at most).
        /// Everything is filled before activation; then Awake/OnEnable run, parent first.
        /// </summary>
        public static T Build<T>(string name, Transform parent = null) where T : Component
            => (T)Build(name, parent, typeof(T)).GetComponent(typeof(T));

        public static GameObject Build(string name, Transform parent, params Type[] components)
            => Engine.Build(name, parent, true, components);

        /// <summary>Like Build, but kept out of the scene (no messages, not found) until instantiated.</summary>
        public static T Prefab<T>(string name) where T : Component
            => (T)Prefab(name, typeof(T)).GetComponent(typeof(T));

        public static GameObject Prefab(string name, params Type[] components)
            => Engine.Build(name, null, false, components);

        /// <summary>
        /// The scene object at "root/child/..." (inactive ones too); a segment may also be a child's
        /// index. Null when there is none.
        /// </summary>
        public static GameObject Find(string path)
        {
            if (string.IsNullOrEmpty(path)) return null;
            var parts = path.Trim('/').Split('/');
            foreach (var root in Engine.s_Roots)
            {
                if (root.m_Destroyed || root.m_Name != parts[0]) continue;
                Transform t = root.m_Transform;
                for (int i = 1; i < parts.Length && t != null; i++) t = Child(t, parts[i]);
                if (t != null) return t.m_GameObject;
            }
            return null;
        }

        static Transform Child(Transform t, string segment)
        {
            foreach (var c in t.m_Children)
                if (!c.m_GameObject.m_Destroyed && c.m_GameObject.m_Name == segment) return c;
            if (int.TryParse(segment, out int index))
            {
                var live = t.m_Children.Where(c => !c.m_GameObject.m_Destroyed).ToList();
                if (index >= 0 && index < live.Count) return live[index];
            }
            return null;
        }
    }
}
