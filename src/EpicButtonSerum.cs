/*
 * Button for one serum that joins no group; serum is looked up through SerumManager by serumId on
 * every access, and spriteSerum reads the sprite currently on imageSerum.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public class EpicButtonSerum : EpicButton
{
    public Serum.SerumId serumId;
    public Image imageSerum;

    private Sprite _spriteSerum;
    public Sprite spriteSerum
    {
        get { return imageSerum.sprite; }
    }

    public Serum serum
    {
        get { return SerumManager.instance.GetSerumById(serumId); }
    }

    protected override void Awake()
    {
        base.Awake();
    }
}
