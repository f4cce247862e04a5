using UnityEngine;

public class ApplicationFPS : MonoBehaviour
{
    int screenWidth;
    int screenHeight;

    void Awake()
    {
        // Captured in Awake so Start can reapply the same size in fullscreen.
        screenWidth = Screen.width;
        screenHeight = Screen.height;
        Application.targetFrameRate = 60;
    }

    // Start is called before the first frame update
    void Start()
    {
        Screen.SetResolution(screenWidth, screenHeight, true);
    }
}
