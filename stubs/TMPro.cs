// Stand-in for TextMesh Pro's TMPro: only the members that the scripts call. Nothing is drawn.
using UnityEngine;

namespace TMPro
{
    public enum TextAlignmentOptions { Center }

    public class TMP_Text : MonoBehaviour
    {
        public string text;
        public float fontSize;
        public TextAlignmentOptions alignment;
        public Color32 color;
    }

    public class TextMeshPro : TMP_Text { }
    public class TextMeshProUGUI : TMP_Text { }
}
