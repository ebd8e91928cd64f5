// Stand-in for Unity's UnityEngine.UI.Graphic: the base of the drawn UI elements (Image, Text, TextMeshProUGUI).
// Nothing is drawn: it gives the element's RectTransform, and CrossFadeAlpha has nothing to fade.
namespace UnityEngine.UI
{
    public abstract class Graphic : MonoBehaviour
    {
        public RectTransform rectTransform { get { return transform as RectTransform; } }

        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
        }
    }
}
