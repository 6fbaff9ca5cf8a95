// Plain stand-in for the Unity engine's 2D colliders and Physics2D, not the engine itself:
// no simulation, only OverlapPoint against axis-aligned boxes.
namespace UnityEngine
{
    public class Collider2D : Behaviour { }

    public sealed class BoxCollider2D : Collider2D
    {
        [SerializeField] Vector2 m_Offset = Vector2.zero;
        [SerializeField] Vector2 m_Size = Vector2.one;

        public Vector2 offset { get => m_Offset; set => m_Offset = value; }
        public Vector2 size { get => m_Size; set => m_Size = value; }

        /// <summary>Holds the point when it lies in the box centred on transform.position + offset, of size size x |lossyScale|.</summary>
        internal bool Holds(Vector2 p)
        {
            Vector3 c = transform.position;
            Vector3 s = transform.lossyScale;
            float hw = System.Math.Abs(m_Size.x * s.x) / 2f, hh = System.Math.Abs(m_Size.y * s.y) / 2f;
            float cx = c.x + m_Offset.x, cy = c.y + m_Offset.y;
            return p.x >= cx - hw && p.x <= cx + hw && p.y >= cy - hh && p.y <= cy + hh;
        }
    }

    public class Physics2D
    {
        /// <summary>
        /// The active, enabled BoxCollider2D whose box holds the point; when several do, the one
        /// created last (usually drawn on top) wins. Null when none.
        /// </summary>
        public static Collider2D OverlapPoint(Vector2 point)
        {
            var all = Engine.s_Components;
            for (int i = all.Count - 1; i >= 0; i--)
                if (all[i] is BoxCollider2D b && !b.m_Destroyed && b.m_Enabled && b.gameObject.activeInHierarchy && b.Holds(point))
                    return b;
            return null;
        }
    }
}
