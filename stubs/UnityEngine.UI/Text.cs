// Stand-in for Unity's UnityEngine.UI.Text (the legacy UI text): keeps its text; nothing is drawn.
namespace UnityEngine.UI
{
    public class Text : Graphic
    {
        public virtual string text { get; set; } = "";
    }
}
