// Stand-in for TextMeshPro's text components (TMP_Text, TextMeshProUGUI).
// Not TextMeshPro's code: plain data written from how the game's scripts use it; nothing is drawn.
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : Graphic
    {
        string content = "";
        /// <summary>
        /// The setter only stores the string; TextMeshPro also rebuilds its mesh.
        /// </summary>
        public virtual string text { get => content; set => content = value; }
    }

    public class TextMeshProUGUI : TMP_Text { }
}
