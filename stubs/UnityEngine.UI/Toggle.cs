// Stand-in for Unity's UnityEngine.UI.Toggle: an on/off switch. Setting isOn to a new value raises onValueChanged
// with it; a pointer click flips isOn.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Toggle : MonoBehaviour, IPointerClickHandler
    {
        public class ToggleEvent : UnityEvent<bool> { }

        public ToggleEvent onValueChanged = new ToggleEvent();

        [SerializeField] private bool _isOn;
        public bool isOn
        {
            get { return _isOn; }
            set
            {
                if (_isOn == value) return;
                _isOn = value;
                onValueChanged.Invoke(value);
            }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (!isActiveAndEnabled) return;
            isOn = !isOn;
        }
    }
}
