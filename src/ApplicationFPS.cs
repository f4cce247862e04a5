using UnityEngine;

public class ApplicationFPS : MonoBehaviour
{
    int xx = Screen.width;
    int yy = Screen.height;

    void Awake()
    {
        Application.targetFrameRate = 60;
    }

    // Start is called before the first frame update
    void Start()
    {
        Screen.SetResolution(xx, yy, true);
    }
}
