/*
 * Wraps Google Play Games sign-in, achievements and leaderboards around two flags.
 * SaveController's persisted IsLogin records that sign-in was started and has not failed. The
 * private IsLogin becomes true only after this session's authentication succeeds. Start retries
 * sign-in when the persisted flag is set, and report calls are dropped unless the session flag is
 * true.
 */
using UnityEngine;
using GooglePlayGames;
using UnityEngine.SocialPlatforms;

public class PlayGamesController : MonoBehaviour
{
    public static PlayGamesController instance;

    /// <summary>
    /// Stays false until the authentication callback reports success, so reports sent before then
    /// are lost.
    /// </summary>
    bool IsLogin;

    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        if (SaveController.instance.IsLogin) Authenticate();
    }

    public void Authenticate()
    {
        // Off mobile or offline, nothing happens and neither flag changes.
        if (Application.isMobilePlatform && Application.internetReachability != NetworkReachability.NotReachable)
        {
            SaveController.instance.IsLogin = true;

            PlayGamesPlatform.Activate();
            Social.localUser.Authenticate((bool success) =>
            {
                if (success)
                {
                    IsLogin = true;
                }
                else SaveController.instance.IsLogin = false;
            });
        }
    }

    public void UnlockAchivement(string id)
    {
        if (IsLogin)
        {
            Social.ReportProgress(id, 100, (bool success) => { });
        }
    }

    public void UnlockStepsAchivement(string id, int steps)
    {
        if (IsLogin)
        {
            PlayGamesPlatform.Instance.IncrementAchievement(id, steps, (bool success) => { });
        }
    }

    public void ReportScore(string leaderboard, int score)
    {
        if (IsLogin)
        {
            Social.ReportScore(score, leaderboard, (bool success) => { });
        }
    }

    public void ShowAchivementWindow()
    {
        // Reduces to either flag being true; otherwise, if online, the menu's sign-in prompt is
        // shown, and offline nothing happens.
        if (IsLogin || !IsLogin && SaveController.instance.IsLogin) Social.ShowAchievementsUI();
        else if (Application.internetReachability != NetworkReachability.NotReachable)
            MenuController.instance.QuestionPlayServiciesWindow.SetActive(true);
    }

    public void ShowLeaderboard()
    {
        if (IsLogin || !IsLogin && SaveController.instance.IsLogin) Social.ShowLeaderboardUI();
        else if (Application.internetReachability != NetworkReachability.NotReachable)
            MenuController.instance.QuestionPlayServiciesWindow.SetActive(true);
    }
}
