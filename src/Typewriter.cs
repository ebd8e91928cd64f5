using System.Collections;
using UnityEngine;
using TMPro;

/// <summary>
/// Types out the TextMeshPro text on this object one character at a time. The caller sets the
/// text and hides it (maxVisibleCharacters = 0) first.
/// </summary>
public class Typewriter : MonoBehaviour
{
    private const float Seconds_Per_Character = 0.02f;

    private TextMeshProUGUI _text;

    private void Awake()
    {
        _text = GetComponent<TextMeshProUGUI>();
    }

    /// <summary>
    /// Real-time waits, so the text still types while the game is paused. For example, 60
    /// characters take 1.2 s.
    /// </summary>
    public IEnumerator TextTypewriterRoutine()
    {
        int characterCount = _text.text.Length;

        for (int i = 1; i <= characterCount; i++)
        {
            _text.maxVisibleCharacters = i;
            yield return new EpicUtils.WaitForRealSeconds(Seconds_Per_Character);
        }
    }
}
