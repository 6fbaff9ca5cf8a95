// Plain stand-ins for the Unity engine's UI components (UnityEngine.UI), not the engine itself:
// they hold the values the game sets (color, text, sprite, scroll content); nothing is drawn.
namespace UnityEngine.UI
{
    public abstract class Graphic : EventSystems.UIBehaviour
    {
        [SerializeField] Color m_Color = Color.white;

        public virtual Color color { get => m_Color; set => m_Color = value; }
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        [SerializeField] string m_Text = "";

        public virtual string text { get => m_Text; set => m_Text = value ?? ""; }
    }

    public class Image : MaskableGraphic
    {
        [SerializeField] Sprite m_Sprite;

        public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }

        /// <summary>Sprites here carry no pixel size, so the rect keeps its size.</summary>
        public void SetNativeSize() { }
    }

    public class ScrollRect : EventSystems.UIBehaviour
    {
        [SerializeField] RectTransform m_Content;

        public RectTransform content { get => m_Content; set => m_Content = value; }
    }
}
