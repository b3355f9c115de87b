// Stand-in for TextMesh Pro (TMPro): a text component holding what is set.
using UnityEngine.UI;

namespace TMPro
{
    public class TextMeshProUGUI : Graphic
    {
        [UnityEngine.SerializeField]
        string m_text = "";
        [UnityEngine.SerializeField]
        float m_fontSize = 36;

        public string text { get => m_text; set => m_text = value ?? ""; }
        public float fontSize { get => m_fontSize; set => m_fontSize = value; }
    }
}
