// Stand-in for Unity's UnityEngine.UI.Text (the legacy UI text): keeps its text; nothing is drawn.
namespace UnityEngine.UI
{
    public class Text : Graphic
    {
        [SerializeField] private string _text = "";

        public virtual string text
        {
            get { return _text; }
            set { _text = value; }
        }
    }
}
