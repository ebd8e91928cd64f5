using UnityEngine;
using TMPro;

/// <summary>
/// Sits on a TextMeshPro text; callers set the text through it rather than on the text directly.
/// </summary>
public class FontSizer_TMP : MonoBehaviour
{
    /// <summary>
    /// The text is looked up on each call, since callers may update it while the object is still
    /// inactive and has not had its Awake.
    /// </summary>
    public void UpdateText(string newText)
    {
        GetComponent<TextMeshProUGUI>().text = newText;
    }
}
