/*
 * Button in the WaveOverMutationOption group that carries a Mutation set from outside; Awake sets
 * it to null, and it stays null until SetMutationParam is called.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public class EpicButtonMutation : EpicButton
{
    Mutation _mutationParam;
    
    protected override void Awake()
    {
        base.Awake();

        _mutationParam = null;
        
        SetGroup(BtnGroups.WaveOverMutationOption);
    }

    public void SetMutationParam(Mutation value)
    {
        _mutationParam = value;
    }
        
    public Mutation GetMutationParam()
    {
        return _mutationParam;
    }
}
