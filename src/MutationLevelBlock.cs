/*
 * One block of a mutation level display that remembers its animator state as a trigger name and
 * replays that trigger each time the object is enabled.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public class MutationLevelBlock : MonoBehaviour
{
    public GameObject unlockedBlock;
    public GameObject lockedBlock;

    private Animator _animator;
    
    private string _savedTrigger;

    private void Awake()
    {
        _animator = GetComponent<Animator>();
        _savedTrigger = "Off";
    }

    private void OnEnable()
    {
        // Awake runs before the first enable, so the first trigger replayed is Off.
        _animator.SetTrigger(_savedTrigger);
    }

    public void On()
    {
        // Animates in at once only while active; the saved On is replayed on the next enable.
        if (_animator.gameObject.activeInHierarchy)
        {
            _animator.SetTrigger("TransitionIn");    
        }

        _savedTrigger = "On";
    }

    public void Off()
    {
        // Only recorded here; the Off trigger fires on the next enable.
        _savedTrigger = "Off";
    }
}
