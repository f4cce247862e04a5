/*
 * Runs a level scene: Start places the player at the spawn point, resets the attempt counter and
 * opens the training window on first play, leaving IsPause true until StartLevel unpauses. Menu
 * and restart actions show an interstitial, save, then load a scene, while win and pause freeze
 * time by setting the time scale to zero.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameController : MonoBehaviour
{
    public static GameController instance;

    public GameObject SpawnPoint;
    public GameObject SaveSpawnPoint;

    public Player Player;

    public GameObject TrainingWindow;
    public WinWindow WinWindow;

    public GameObject WindowPause;
    public bool IsPause;
    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        // Time keeps running here at scale 1, but IsPause stays true until StartLevel calls
        // UnPause.
        IsPause = true;

        SaveController.instance.CurrentAttempsOnLevel = 1;

        Time.timeScale = 1;

        SaveSpawnPoint = SpawnPoint;
        Player.transform.position = SpawnPoint.transform.position;

        if (SaveController.instance.IsCompleteTraining == false)
        {
            TrainingWindow.SetActive(true);
        }
    }

    public void EndTraining()
    {
        TrainingWindow.SetActive(false);

        SaveController.instance.IsCompleteTraining = true;
    }

    public void BackInMenu()
    {
        AdInterstitial.instance.ShowInterstitial();

        SaveController.instance.CurrentAttempsOnLevel = 1;

        SaveController.instance.SaveAllDatas();

        SceneManager.LoadScene(0);
    }

    public void StartLevel()
    {
        UnPause();
    }

    public void RestartLevel()
    {
        // PlayerWin activates this window, so the attempt count restarts from one when replaying a
        // finished level.
        if (WinWindow.gameObject.activeSelf == true)
        {
            SaveController.instance.CurrentAttempsOnLevel = 1;
        }

        AdInterstitial.instance.ShowInterstitial();

        SaveController.instance.SaveAllDatas();

        // CurrentLevel is used as a build index, matching MenuController.StartGame, which loads
        // the scene with the same number.
        SceneManager.LoadScene(SaveController.instance.CurrentLevel);
    }

    public void PlayerWin()
    {
        WinWindow.gameObject.SetActive(true);

        WinWindow.WinPlayer(SaveController.instance.CurrentAttempsOnLevel);

        IsPause = true;
        Time.timeScale = 0;
    }

    public void Pause()
    {
        WindowPause.SetActive(true);

        IsPause = true;
        Time.timeScale = 0;
    }

    public void UnPause()
    {
        WindowPause.SetActive(false);

        IsPause = false;

        Time.timeScale = 1;
    }
}
