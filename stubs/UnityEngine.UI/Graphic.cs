// Stand-in for Unity UI's Graphic and Image (UnityEngine.UI; the engine is not on this machine): they
// keep the colour, sprite and raycast flag that the game sets and tweens; nothing is drawn.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] private Color m_Color = Color.white;
        [SerializeField] private bool m_RaycastTarget = true;

        public virtual Color color
        {
            get => m_Color;
            set => m_Color = value;
        }

        /// <summary>
        /// Whether the graphic catches the pointer (a full-screen fade blocks clicks while set).
        /// </summary>
        public virtual bool raycastTarget
        {
            set => m_RaycastTarget = value;
        }
    }

    public class Image : Graphic
    {
        [SerializeField] private Sprite m_Sprite;

        public Sprite sprite
        {
            get => m_Sprite;
            set => m_Sprite = value;
        }

        public override string Describe()
        {
            string line = "color=" + color;
            if (m_Sprite != null)
            {
                line += " sprite=" + m_Sprite.name;
            }
            return line;
        }
    }
}
