// Stand-in for Unity's UnityEngine.UI.CanvasScaler: keeps the canvas's reference pixels per unit; nothing is scaled.
namespace UnityEngine.UI
{
    public class CanvasScaler : MonoBehaviour
    {
        public float referencePixelsPerUnit = 100f;
    }
}
