/*
 * Publishes itself through a static instance, hides its own object at start when the save data
 * says the user is logged in, and passes Auth on to PlayGamesController.
 */
using UnityEngine;

public class WindowGoogleServicies : MonoBehaviour
{
    public static WindowGoogleServicies instance;

    private void Awake()
    {
        instance = this;
    }

    void Start()
    {
        if (SaveController.instance.IsLogin)
        {
            gameObject.SetActive(false);
        }
    }

    public void Auth()
    {
        PlayGamesController.instance.Authenticate();
    }
}
