/*
 * Plays the "Animation Event" state on one of two animators: the stage-complete one via
 * ActivateWhiteWindow, the loss one via ActivateRedWindow.
 */
using UnityEngine;
using UnityEngine.UI;

public class HudController : MonoBehaviour
{
    public static HudController instance;

    public Animator AnimationStageComplete;
    public Animator AnimationLoses;

    private void Awake()
    {
        instance = this;
    }
    
    public void ActivateWhiteWindow()
    {
        AnimationStageComplete.Play("Animation Event");
    }

    public void ActivateRedWindow()
    {
        AnimationLoses.Play("Animation Event");
    }
}
