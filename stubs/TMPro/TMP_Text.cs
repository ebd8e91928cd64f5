// Stand-in for TextMeshPro's TMPro.TMP_Text: the base of the TextMeshPro texts. Keeps the text and how many of
// its characters show (maxVisibleCharacters); nothing is drawn, and rich-text tags stay in the text as written.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : Graphic
    {
        [SerializeField] private string _text = "";

        public virtual string text
        {
            get { return _text; }
            set { _text = value; }
        }

        public int maxVisibleCharacters = 99999;
    }
}
