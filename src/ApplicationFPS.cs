using UnityEngine;

public class ApplicationFPS : MonoBehaviour
{
    int xx;
    int yy;

    void Awake()
    {
        xx = Screen.width;
        yy = Screen.height;
        Application.targetFrameRate = 60;
    }

    // Start is called before the first frame update
    void Start()
    {
        Screen.SetResolution(xx, yy, true);
    }
}
