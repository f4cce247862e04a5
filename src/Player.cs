/*
 * Moves a Rigidbody along the camera's forward direction, ramping speed up each physics step and
 * tracking platform contact through collision callbacks and a separate head flag set by triggers.
 * FixedUpdate does nothing while the game is paused; otherwise ChangeSpeedPlayer acts on the flags
 * those callbacks set. Hitting an obstacle counts an attempt, shows an ad or a red window, and
 * returns the player to the saved spawn point. A transition either finishes the level or teleports
 * the player and makes the target point the new spawn point.
 */
using UnityEngine;

public class Player : MonoBehaviour
{
    public float MaxSpeed;

    private float CurrentSpeed;

    public float StepUpSpeed;

    public AudioSource SoundDeath;

    public AudioSource SoundKnock;

    public AudioSource SoundTeleport;

    public AudioSource SoundWin;

    public float Gravity;

    public float PermissibleGravity;

    private bool IsOnPlatform;

    private bool IsHeadOnPlatform;

    /// <summary>
    /// Set on a teleport so the next physics step clears every contact flag left from the old
    /// position.
    /// </summary>
    private bool IsTransit;

    [HideInInspector]
    public float CurrentMagnitudeSpeed;

    private Vector3 CurrentPlatformOnView;

    public Camera Camera;

    private Rigidbody Rigidbody;

    private void Awake()
    {
        Rigidbody = GetComponent<Rigidbody>();
    }

    void FixedUpdate()
    {
        if (!GameController.instance.IsPause)
        {
            ChangeSpeedPlayer();
        }
    }

    private void ChangeSpeedPlayer()
    {
        if (IsTransit)
        {
            IsTransit = false;
            IsOnPlatform = false;
            IsHeadOnPlatform = false;
        }

        if (IsHeadOnPlatform)
        {
            IsOnPlatform = false;
        }

        // Full camera-direction velocity applies on a platform, or in the air when the camera
        // pulls downward faster than the current vertical velocity; e.g. forward.y -0.5 at speed
        // 10 gives -5, below a velocity.y of -2, so velocity is replaced.
        if (IsOnPlatform ||
            (!IsOnPlatform && Camera.transform.forward.y * CurrentSpeed < Rigidbody.velocity.y && IsHeadOnPlatform == false))
        {
            Rigidbody.velocity = new Vector3(Camera.transform.forward.x * CurrentSpeed,
                Camera.transform.forward.y * CurrentSpeed,
                Camera.transform.forward.z * CurrentSpeed);
            // Speed can overshoot MaxSpeed by up to one step before the else branch snaps it back;
            // e.g. MaxSpeed 10 and step 3 go 9, 12, then 10.
            if (CurrentSpeed < MaxSpeed)
            {
                CurrentSpeed += StepUpSpeed;
            }
            else
            {
                CurrentSpeed = MaxSpeed;
            }
        }
        else if (!IsOnPlatform && Camera.transform.forward.y * CurrentSpeed > Rigidbody.velocity.y && IsHeadOnPlatform == false)
        {
            Rigidbody.velocity = new Vector3(Camera.transform.forward.x * CurrentSpeed,
                Rigidbody.velocity.y,
                Camera.transform.forward.z * CurrentSpeed);
        }
        else if (!IsOnPlatform && Camera.transform.forward.y * CurrentSpeed < Rigidbody.velocity.y && CurrentSpeed > (MaxSpeed / 3f))
        {
            CurrentSpeed -= StepUpSpeed;
        }

        // Extra gravity is added only while vertical velocity is above PermissibleGravity; once
        // the player moves down faster than that, this force stops.
        if (Rigidbody.velocity.y > PermissibleGravity)
        {
            Rigidbody.AddForce(new Vector3(0.0f, -Gravity, 0.0f));
        }

        // Head contact adds ten times the normal extra downward force.
        if (IsHeadOnPlatform)
        {
            Rigidbody.AddForce(new Vector3(0.0f, -Gravity * 10, 0.0f));
        }
    }

    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.CompareTag("Platform"))
        {
            if (IsHeadOnPlatform == false)
            {
                IsOnPlatform = true;
                SoundKnock.PlayOneShot(SoundKnock.clip);
            }
        }
        else
        if (collision.gameObject.CompareTag("Obstacle"))
        {
            // Counts this hit as a new attempt on the current level.
            SaveController.instance.CurrentAttempsOnLevel += 1;

            // Every third hit (attempts 3, 6, 9 ...) shows an interstitial if one is loaded; any
            // other hit, or one with no loaded ad, shows the red window.
            if (SaveController.instance.CurrentAttempsOnLevel % 3 == 0 && AdInterstitial.instance.IsLoaded())
            {
                AdInterstitial.instance.ShowInterstitial();
            }
            else
            {
                HudController.instance.ActivateRedWindow();
            }

            if (Application.isMobilePlatform)
            {
                PlayGamesController.instance.UnlockStepsAchivement("ACHIEVEMENT_ID_OBSTACLE_HITS", 1);
            }

            SoundDeath.PlayOneShot(SoundDeath.clip);
            // Speed restarts from zero, and position and camera rotation return to the saved spawn
            // point.
            IsOnPlatform = false;
            CurrentSpeed = 0;
            Camera.transform.localRotation = GameController.instance.SaveSpawnPoint.transform.localRotation;
            transform.position = GameController.instance.SaveSpawnPoint.transform.position;
        }
        else if (collision.gameObject.CompareTag("Transition"))
        {
            IsOnPlatform = false;
            IsHeadOnPlatform = false;
            // The teleport moves the player away from any touched platform, so contact flags are
            // cleared now and again on the next step.
            IsTransit = true;
            Transition transition = collision.gameObject.GetComponent<Transition>();

            // Finishing returns early, so there is no teleport or spawn change.
            if (transition.IsFinish)
            {
                SoundWin.PlayOneShot(SoundWin.clip);
                transition.Finish();
                return;
            }

            SoundTeleport.PlayOneShot(SoundTeleport.clip);
            CurrentSpeed = 0;
            transition.Transit();
            transform.position = transition.PointTransition.transform.position;
            Camera.transform.localRotation = transition.PointTransition.transform.localRotation;
            // The transition target becomes the respawn point for later obstacle hits.
            GameController.instance.SaveSpawnPoint = transition.PointTransition;
        }
    }

    void OnCollisionStay(Collision collision)
    {
        if (IsHeadOnPlatform == false && collision.gameObject.CompareTag("Platform"))
        {
            IsOnPlatform = true;
        }
    }

    void OnCollisionExit(Collision collision)
    {
        if (collision.gameObject.CompareTag("Platform"))
        {
            IsOnPlatform = false;
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Platform"))
        {
            // The head flag overrides foot contact; OnCollisionEnter and OnCollisionStay won't set
            // IsOnPlatform while it stays set.
            IsHeadOnPlatform = true;
            IsOnPlatform = false;
        }
    }

    void OnTriggerStay(Collider other)
    {
        if (other.CompareTag("Platform"))
        {
            IsHeadOnPlatform = true;
            IsOnPlatform = false;
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Platform"))
        {
            IsHeadOnPlatform = false;
        }
    }
}
