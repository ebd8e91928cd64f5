// Stand-in for Unity's UnityEngine.UI.Image: keeps its sprite and fill amount (0..1); nothing is drawn.
namespace UnityEngine.UI
{
    public class Image : Graphic
    {
        public Sprite sprite;

        [SerializeField] private float _fillAmount = 1f;
        public float fillAmount
        {
            get { return _fillAmount; }
            set { _fillAmount = System.Math.Clamp(value, 0f, 1f); }
        }
    }
}
