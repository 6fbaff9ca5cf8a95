// Plain stand-in for the Unity engine's EventSystem (UnityEngine.EventSystems), not the engine
// itself: no raycasts; whether the pointer is over UI is the value the host sets (Host.PointerOverUI).
namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour { }

    public class EventSystem : UIBehaviour
    {
        /// <summary>The enabled event system (set in OnEnable, cleared in OnDisable and by Host.Reset).</summary>
        public static EventSystem current { get; internal set; }

        [SerializeField] int m_DragThreshold = 10;

        public int pixelDragThreshold { get => m_DragThreshold; set => m_DragThreshold = value; }

        public bool IsPointerOverGameObject() => Host.PointerOverUI;
        public bool IsPointerOverGameObject(int pointerId) => Host.PointerOverUI;

        void OnEnable() { current = this; }

        void OnDisable() { if (ReferenceEquals(current, this)) current = null; }
    }
}
