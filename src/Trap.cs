/*
 * Keeps the trap animation frozen until AnimationDelay runs out, then plays it at normal speed;
 * PlayAudio fires the clip once.
 */
using UnityEngine;

public class Trap : MonoBehaviour
{
    public Animator animator;
    public AudioSource Audio;
    public bool AudioIsPlay;
    public float AnimationDelay;

    void Start()
    {
        animator.speed = 0;
    }

    void FixedUpdate()
    {
        AnimationDelay = AnimationDelay - Time.deltaTime;

        if (AnimationDelay <= 0)
        {
            animator.speed = 1;
        }
    }

    public void PlayAudio()
    {
        Audio.PlayOneShot(Audio.clip);
    }
}
