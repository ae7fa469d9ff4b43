// Stand-in for TextMesh Pro (TMPro): text components as plain state holders.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public enum TextAlignmentOptions
    {
        Center
    }

    public class TMP_FontAsset : Object
    {
    }

    public class TMP_Text : MaskableGraphic
    {
        /// <summary>
        /// Setting text here builds no mesh, unlike TextMesh Pro, which regenerates its geometry.
        /// </summary>
        public string text = string.Empty;
        public TMP_FontAsset font;
        public Material fontMaterial;
        public float fontSize = 36;
        public TextAlignmentOptions alignment;

        public float alpha
        {
            get => color.a;
            set => color = new Color(color.r, color.g, color.b, value);
        }
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }

    public class TextMeshPro : TMP_Text
    {
    }
}
