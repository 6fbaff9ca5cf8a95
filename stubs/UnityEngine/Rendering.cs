// Plain stand-ins for the Unity engine's camera, renderers, sprites, animator, sound, immediate
// GUI and Social, not the engine itself: nothing is drawn or played; each keeps the value that the
// host or a test reads back (Renderer.isVisible, Animator.currentStateName, Host.Sounds,
// Host.GuiText, Host.Scores).
using System;
using System.Linq;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        [SerializeField] float m_OrthographicSize = 5f;

        public float orthographicSize { get => m_OrthographicSize; set => m_OrthographicSize = value; }

        /// <summary>The first enabled camera on an active scene object tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                foreach (var c in Engine.s_Components)
                    if (c is Camera cam && !cam.m_Destroyed && cam.m_Enabled && cam.CompareTag("MainCamera") && cam.gameObject.activeInHierarchy)
                        return cam;
                return null;
            }
        }

        /// <summary>Orthographic mapping: the screen centre is the camera's position, the screen height 2 x orthographicSize.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 p = transform.position;
            float unit = 2f * m_OrthographicSize / Screen.height;
            return new Vector3(p.x + (position.x - Screen.width / 2f) * unit,
                               p.y + (position.y - Screen.height / 2f) * unit,
                               position.z);
        }
    }

    public class Renderer : Component
    {
        /// <summary>Nothing is drawn: this is a value the host or a test sets.</summary>
        public bool isVisible { get; set; }
    }

    public sealed class SpriteRenderer : Renderer
    {
        [SerializeField] Color m_Color = Color.white;
        [SerializeField] Sprite m_Sprite;

        public Color color { get => m_Color; set => m_Color = value; }
        public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
    }

    public sealed class Sprite : Object
    {
        public Sprite() { }
        public Sprite(string name) { m_Name = name ?? ""; }
    }

    public class Animator : Behaviour
    {
        /// <summary>Stand-in only: the state last passed to Play.</summary>
        public string currentStateName { get; private set; }

        public void Play(string stateName) => currentStateName = stateName;
        public void Play(string stateName, int layer) => currentStateName = stateName;
    }

    public sealed class AudioClip : Object
    {
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
            => new AudioClip { m_Name = name ?? "" };
    }

    public sealed class AudioSource : Behaviour
    {
        /// <summary>Records the clip's name in Host.Sounds.</summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
            if (clip) Host.Sounds.Add(clip.name);
        }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) => PlayClipAtPoint(clip, position);
    }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public sealed class GUIStyleState
    {
        public Color textColor { get; set; } = Color.black;
    }

    public sealed class GUIStyle
    {
        public TextAnchor alignment { get; set; }
        public int fontSize { get; set; }
        public GUIStyleState normal { get; } = new GUIStyleState();
    }

    public class GUI
    {
        /// <summary>Keeps the text in Host.GuiText.</summary>
        public static void Label(Rect position, string text) => Host.GuiText = text;
        public static void Label(Rect position, string text, GUIStyle style) => Host.GuiText = text;
    }

    /// <summary>A local leaderboard: the best score per board, kept in Host.Scores.</summary>
    public static class Social
    {
        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            if (!Host.Scores.TryGetValue(board, out long best) || score > best) Host.Scores[board] = score;
            callback?.Invoke(true);
        }

        /// <summary>Prints "board: score" for each board, sorted by board, to standard output.</summary>
        public static void ShowLeaderboardUI()
        {
            foreach (var kv in Host.Scores.OrderBy(k => k.Key, StringComparer.Ordinal))
                Console.WriteLine(kv.Key + ": " + kv.Value);
        }
    }
}
