// Stand-in for TextMesh Pro (TMPro): text components holding what is set.
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_Text : Graphic
    {
        [UnityEngine.SerializeField]
        string m_text = "";
        [UnityEngine.SerializeField]
        float m_fontSize = 36;

        public virtual string text { get => m_text; set => m_text = value ?? ""; }
        public float fontSize { get => m_fontSize; set => m_fontSize = value; }
    }

    public class TextMeshProUGUI : TMP_Text { }
}
