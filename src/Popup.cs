using System.Collections;
using UnityEngine;
using TMPro;

/// <summary>
/// Pooled popup: shows its message at the given world position for a while, optionally fades out,
/// then goes back to the pool.
/// </summary>
public class Popup : MonoBehaviour
{
    public TextMeshProUGUI textMsg;

    private PopupParams _popupParams;
    private CanvasGroup _canvasGroup;
    private Animator _animator;

    private void Awake()
    {
        _canvasGroup = GetComponent<CanvasGroup>();
        _animator = GetComponent<Animator>();
    }

    public void SetParams(PopupParams popupParams)
    {
        _popupParams = popupParams;
    }

    /// <summary>
    /// Pooled popups come back faded out, so the alpha is restored before placing. The animator
    /// gets a trigger named after the popup type, e.g. "Critical".
    /// </summary>
    public void CustomActivate()
    {
        _canvasGroup.alpha = 1f;
        transform.position = _popupParams.worldPosition;
        _animator.SetTrigger(_popupParams.popupType.ToString());
    }

    public void StartPopup()
    {
        textMsg.text = _popupParams.msg;
        StartCoroutine(PopupRoutine());
    }

    private IEnumerator PopupRoutine()
    {
        if (_popupParams.useRealTime)
        {
            yield return new EpicUtils.WaitForRealSeconds(_popupParams.durationSeconds);
        }
        else
        {
            yield return new WaitForSeconds(_popupParams.durationSeconds);
        }

        if (_popupParams.fadeOut)
        {
            yield return StartCoroutine(EpicUtils.FadeOutUIElement(_canvasGroup, _popupParams.fadeOutDuration));
        }

        ObjectPool.Recycle(gameObject);
    }
}
