/*
 * Button that carries a difficulty value; it joins the Difficulty group after the base Awake has
 * resolved its animator.
 */
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public class EpicButtonDifficulty : EpicButton
{
    public Constants.Difficulty difficulty;

    protected override void Awake()
    {
        base.Awake();

        SetGroup(BtnGroups.Difficulty);
    }
}
