// Stand-in for the Unity engine: UnityEngine.UI controls (Graphic, Image, Text, Button) holding what is set.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public abstract class Graphic : MonoBehaviour
    {
        [SerializeField]
        Color m_Color = Color.white;

        /// <summary>
        /// Setting the colour here only stores it. Unity's Graphic also marks its vertices dirty so
        /// that the change is redrawn.
        /// </summary>
        public Color color { get => m_Color; set => m_Color = value; }
    }

    public class Image : Graphic
    {
        public enum Type { Simple, Sliced }

        [SerializeField]
        Sprite m_Sprite;
        [SerializeField]
        Type m_Type;

        public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
        public Type type { get => m_Type; set => m_Type = value; }
    }

    public class Text : Graphic
    {
        [SerializeField]
        string m_Text = "";
        [SerializeField]
        Font m_Font;
        [SerializeField]
        int m_FontSize = 14;
        [SerializeField]
        TextAnchor m_Alignment;
        [SerializeField]
        FontStyle m_FontStyle;

        public string text { get => m_Text; set => m_Text = value ?? ""; }
        public Font font { get => m_Font; set => m_Font = value; }
        public int fontSize { get => m_FontSize; set => m_FontSize = value; }
        public TextAnchor alignment { get => m_Alignment; set => m_Alignment = value; }
        public FontStyle fontStyle { get => m_FontStyle; set => m_FontStyle = value; }
    }

    public class Button : MonoBehaviour
    {
        public class ButtonClickedEvent : UnityEvent { }

        [SerializeField]
        ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
        [SerializeField]
        bool m_Interactable = true;

        public ButtonClickedEvent onClick => m_OnClick;
        public bool interactable { get => m_Interactable; set => m_Interactable = value; }
    }
}
