// Stand-in for TextMesh Pro's TMPro.TextMeshProUGUI (UI text), used by TimeKeeper for its text.
using UnityEngine.UI;

namespace TMPro
{
    public class TextMeshProUGUI : Graphic
    {
        public string text { get; set; } = "";
    }
}
