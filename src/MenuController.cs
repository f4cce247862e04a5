/*
 * Drives the menu scene: on start it opens the review window once five or more stars are collected
 * and no review is recorded, and StartGame stores the level, resets attempts, saves and loads that
 * build index.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuController : MonoBehaviour
{
    public static MenuController instance;

    public GameObject ReviewWindow;

    public GameObject QuestionPlayServiciesWindow;

    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        if(SaveController.instance.IsGameReview == false)
        {
            if (SaveController.instance.ValueStarsAllLevels >= 5)
            {
                ReviewWindow.SetActive(true);
            }
        }
    }

    public void StartGame(int level)
    {
        // Ads are skipped until training is complete.
        if (SaveController.instance.IsCompleteTraining == true)
        {
            AdInterstitial.instance.ShowInterstitial();
        }

        SaveController.instance.CurrentLevel = level;

        SaveController.instance.CurrentAttempsOnLevel = 1;

        SaveController.instance.SaveAllDatas();

        SceneManager.LoadScene(level);
    }
}
