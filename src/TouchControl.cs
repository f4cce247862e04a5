/*
 * Rotates this object from the first touch's drag or, off mobile, from mouse movement while the
 * left button is held, both scaled by the saved sensitivity. Both paths are skipped while the game
 * is paused. After each rotation the roll is set to zero, so only pitch and yaw remain.
 */
using UnityEngine;

public class TouchControl : MonoBehaviour
{
    public GameObject Player;

    private float rotSpeedMouse;

    private bool IsDownMouse;

    private float rotSpeedTouch;

    private float xAngle;

    private float yAngle;

    private Vector2 TouchDist;

    private Vector2 PointerOld;

    private bool IsStartTouch;

    void Start()
    {
        xAngle = 0f;
        yAngle = 0f;
        IsStartTouch = false;
    }

    void Update()
    {
        // Re-read every frame, so a settings change takes effect at once.
        rotSpeedMouse = SaveController.instance.ValueSettingsSensetivity;
        rotSpeedTouch = SaveController.instance.ValueSettingsSensetivity;

        if (!GameController.instance.IsPause && Input.touchCount > 0)
        {
            var touch = Input.GetTouch(0);
            switch (touch.phase)
            {
                case TouchPhase.Began:
                    PointerOld = Input.GetTouch(0).position;
                    IsStartTouch = true;
                    break;
                case TouchPhase.Moved:
                    // A drag is applied only after its Began was seen, so PointerOld holds that
                    // touch's last position.
                    if (IsStartTouch)
                    {
                        TouchDist = Input.GetTouch(0).position - PointerOld;
                        PointerOld = Input.GetTouch(0).position;
                        // Vertical drag pitches and horizontal drag yaws; e.g. a 10-pixel drag to
                        // the right at sensitivity 0.2 turns 2 degrees about Y.
                        transform.Rotate(-TouchDist.y * rotSpeedTouch, TouchDist.x * rotSpeedTouch, 0);
                        xAngle = transform.rotation.eulerAngles.x;
                        yAngle = transform.rotation.eulerAngles.y;
                        // Rebuilding the rotation from pitch and yaw drops the roll that combined
                        // rotations build up.
                        transform.rotation = Quaternion.Euler(xAngle, yAngle, 0.0f);
                    }
                    break;
                case TouchPhase.Ended:
                    TouchDist = new Vector2();
                    IsStartTouch = false;
                    break;
            }
        }

        if (!GameController.instance.IsPause && !Application.isMobilePlatform && Input.GetMouseButton(0))
        {
            transform.Rotate(new Vector3(Input.GetAxis("Mouse Y") * rotSpeedMouse,
                -Input.GetAxis("Mouse X") * rotSpeedMouse, 0));
            xAngle = transform.rotation.eulerAngles.x;
            yAngle = transform.rotation.eulerAngles.y;
            transform.rotation = Quaternion.Euler(xAngle, yAngle, 0.0f);
        }
    }
}
