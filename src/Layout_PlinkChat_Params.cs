/*
 * Settings for Layout_PlinkChat: details text, robot emotion, an optional screen offset and the
 * continue prompt text.
 */
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public class Layout_PlinkChat_Params : LayoutParams
{
    private const string Default_Continue_Text = "Tap To Continue";
    
    public string details;
    public string continueText;
    public Layout_PlinkChat.PlinkEmotion plinkEmotion;
    
    public Layout_PlinkChat_Params(string details, Layout_PlinkChat.PlinkEmotion plinkEmotion = Layout_PlinkChat.PlinkEmotion.Neutral, Vector2? offsetPercentOfScreen = null, string continueText = Default_Continue_Text)
    {
        this.details = details;
        this.continueText = continueText;
            
        // Without an offset, the base default of zero stays.
        if (offsetPercentOfScreen.HasValue)
        {
            this.offsetPercentOfScreen = offsetPercentOfScreen.Value;    
        }

        this.plinkEmotion = plinkEmotion;
    }

    /// <summary>
    /// Shorthand for a neutral robot at the given offset, with the default prompt text.
    /// </summary>
    public Layout_PlinkChat_Params(string details, Vector2? offsetPercentOfScreen) : this(details, Layout_PlinkChat.PlinkEmotion.Neutral, offsetPercentOfScreen)
    {
    }
}
