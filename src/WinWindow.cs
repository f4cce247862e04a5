/*
 * Shows a level's result by comparing the attempt count with five thresholds from SaveController
 * to award 0 to 5 stars. It colors the threshold labels, plays star animations and lights star
 * images. It then reports to PlayGamesController: a completion achievement for the configured
 * Level, a five-star achievement, and a per-level leaderboard score with saved best when the star
 * count beats the stored one. Last, it checks totals over all six levels for an overall
 * leaderboard and two more achievements. Start only fills the threshold labels; WinPlayer re-reads
 * the thresholds instead of relying on Start's copy.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class WinWindow : MonoBehaviour
{
    /// <summary>
    /// Picks which of the six per-level branches in WinPlayer runs; any other value skips per-level
    /// reporting, but the totals checks still run.
    /// </summary>
    public int Level;

    public Image[] Stars;

    public Animator[] AnimatorsStar;

    /// <summary>
    /// Index 0 holds the one-star threshold and index 4 the five-star one, matching the color order
    /// in WinPlayer.
    /// </summary>
    public TextMeshProUGUI[] TextMinAttempts;

    public TextMeshProUGUI TextAtempts;

    public Sprite IconEnableStar;

    public Sprite IconDisableStar;

    private int CountAttempsFor5Stars;

    private int CountAttempsFor4Stars;

    private int CountAttempsFor3Stars;

    private int CountAttempsFor2Stars;

    private int CountAttempsFor1Stars;

    /// <summary>
    /// Result of the last WinPlayer call, and the number of leading Stars images switched to the
    /// enabled sprite.
    /// </summary>
    private int CountReceivedStars;

    private void Start()
    {
        CountAttempsFor5Stars = SaveController.instance.CountAttempsFor5Stars;
        CountAttempsFor4Stars = SaveController.instance.CountAttempsFor4Stars;
        CountAttempsFor3Stars = SaveController.instance.CountAttempsFor3Stars;
        CountAttempsFor2Stars = SaveController.instance.CountAttempsFor2Stars;
        CountAttempsFor1Stars = SaveController.instance.CountAttempsFor1Stars;

        TextMinAttempts[0].text = CountAttempsFor1Stars.ToString();
        TextMinAttempts[1].text = CountAttempsFor2Stars.ToString();
        TextMinAttempts[2].text = CountAttempsFor3Stars.ToString();
        TextMinAttempts[3].text = CountAttempsFor4Stars.ToString();
        TextMinAttempts[4].text = CountAttempsFor5Stars.ToString();
    }

    public void WinPlayer(int CountAttemps)
    {
        CountAttempsFor5Stars = SaveController.instance.CountAttempsFor5Stars;
        CountAttempsFor4Stars = SaveController.instance.CountAttempsFor4Stars;
        CountAttempsFor3Stars = SaveController.instance.CountAttempsFor3Stars;
        CountAttempsFor2Stars = SaveController.instance.CountAttempsFor2Stars;
        CountAttempsFor1Stars = SaveController.instance.CountAttempsFor1Stars;

        TextAtempts.text = CountAttemps.ToString();

        // Thresholds are tested from the strictest down and the first match wins; e.g. with 3, 5,
        // 8, 12 and 20 for five down to one star, 7 attempts fail 3 and 5 and pass 8, giving 3
        // stars.
        if (CountAttemps <= CountAttempsFor5Stars)
        {
            CountReceivedStars = 5;
            // Only the five-star and zero-star outcomes recolor the attempts text itself.
            TextAtempts.color = Color.yellow;
            TextMinAttempts[0].color = Color.yellow;
            TextMinAttempts[1].color = Color.yellow;
            TextMinAttempts[2].color = Color.yellow;
            TextMinAttempts[3].color = Color.yellow;
            TextMinAttempts[4].color = Color.yellow;

            // Animators play from index 0 upward, one per earned star.
            AnimatorsStar[0].Play("Animation Star");
            AnimatorsStar[1].Play("Animation Star");
            AnimatorsStar[2].Play("Animation Star");
            AnimatorsStar[3].Play("Animation Star");
            AnimatorsStar[4].Play("Animation Star");
        }
        else if (CountAttemps <= CountAttempsFor4Stars)
        {
            CountReceivedStars = 4;
            // Labels for thresholds met turn yellow and the rest red, so the number of yellow
            // labels equals the stars earned.
            TextMinAttempts[0].color = Color.yellow;
            TextMinAttempts[1].color = Color.yellow;
            TextMinAttempts[2].color = Color.yellow;
            TextMinAttempts[3].color = Color.yellow;
            TextMinAttempts[4].color = Color.red;

            AnimatorsStar[0].Play("Animation Star");
            AnimatorsStar[1].Play("Animation Star");
            AnimatorsStar[2].Play("Animation Star");
            AnimatorsStar[3].Play("Animation Star");
        }
        else if (CountAttemps <= CountAttempsFor3Stars)
        {
            CountReceivedStars = 3;
            TextMinAttempts[0].color = Color.yellow;
            TextMinAttempts[1].color = Color.yellow;
            TextMinAttempts[2].color = Color.yellow;
            TextMinAttempts[3].color = Color.red;
            TextMinAttempts[4].color = Color.red;

            AnimatorsStar[0].Play("Animation Star");
            AnimatorsStar[1].Play("Animation Star");
            AnimatorsStar[2].Play("Animation Star");
        }
        else if (CountAttemps <= CountAttempsFor2Stars)
        {
            CountReceivedStars = 2;
            TextMinAttempts[0].color = Color.yellow;
            TextMinAttempts[1].color = Color.yellow;
            TextMinAttempts[2].color = Color.red;
            TextMinAttempts[3].color = Color.red;
            TextMinAttempts[4].color = Color.red;

            AnimatorsStar[0].Play("Animation Star");
            AnimatorsStar[1].Play("Animation Star");
        }
        else if (CountAttemps <= CountAttempsFor1Stars)
        {
            CountReceivedStars = 1;
            TextMinAttempts[0].color = Color.yellow;
            TextMinAttempts[1].color = Color.red;
            TextMinAttempts[2].color = Color.red;
            TextMinAttempts[3].color = Color.red;
            TextMinAttempts[4].color = Color.red;

            AnimatorsStar[0].Play("Animation Star");
        }
        else
        {
            // Above every threshold: no stars, no animations, and every label red.
            CountReceivedStars = 0;
            TextAtempts.color = Color.red;
            TextMinAttempts[0].color = Color.red;
            TextMinAttempts[1].color = Color.red;
            TextMinAttempts[2].color = Color.red;
            TextMinAttempts[3].color = Color.red;
            TextMinAttempts[4].color = Color.red;
        }

        // Lights images 0 through CountReceivedStars - 1; zero stars lights none.
        for (int i = 0; i < CountReceivedStars; i++)
        {
            Stars[i].sprite = IconEnableStar;
        }

        if (Level == 1)
        {
            // Unlocked on every win of this level, whatever the star count.
            PlayGamesController.instance.UnlockAchivement("ACHIEVEMENT_ID_LEVEL_1");

            if (CountAttemps <= CountAttempsFor5Stars)
            {
                PlayGamesController.instance.UnlockAchivement("ACHIEVEMENT_ID_LEVEL_1_FIVE_STARS");
            }

            // The saved result changes only when stars strictly improve; e.g. with 3 stars stored,
            // a new 3-star win in fewer attempts neither updates the attempts nor reports the
            // score.
            if (SaveController.instance.ValueStarsLevel1 < CountReceivedStars)
            {
                PlayGamesController.instance.ReportScore("LEADERBOARD_ID_LEVEL_1", CountAttemps);

                SaveController.instance.ValueAttemptsLevel1 = CountAttemps;
                SaveController.instance.ValueStarsLevel1 = CountReceivedStars;
            }
        }
        else if (Level == 2)
        {
            PlayGamesController.instance.UnlockAchivement("ACHIEVEMENT_ID_LEVEL_2");

            if (CountAttemps <= CountAttempsFor5Stars)
            {
                PlayGamesController.instance.UnlockAchivement("ACHIEVEMENT_ID_LEVEL_2_FIVE_STARS");
            }

            if (SaveController.instance.ValueStarsLevel2 < CountReceivedStars)
            {
                PlayGamesController.instance.ReportScore("LEADERBOARD_ID_LEVEL_2", CountAttemps);

                SaveController.instance.ValueAttemptsLevel2 = CountAttemps;
                SaveController.instance.ValueStarsLevel2 = CountReceivedStars;
            }
        }
        else if (Level == 3)
        {
            PlayGamesController.instance.UnlockAchivement("ACHIEVEMENT_ID_LEVEL_3");

            if (CountAttemps <= CountAttempsFor5Stars)
            {
                PlayGamesController.instance.UnlockAchivement("ACHIEVEMENT_ID_LEVEL_3_FIVE_STARS");
            }

            if (SaveController.instance.ValueStarsLevel3 < CountReceivedStars)
            {
                PlayGamesController.instance.ReportScore("LEADERBOARD_ID_LEVEL_3", CountAttemps);

                SaveController.instance.ValueAttemptsLevel3 = CountAttemps;
                SaveController.instance.ValueStarsLevel3 = CountReceivedStars;
            }
        }
        else if (Level == 4)
        {
            PlayGamesController.instance.UnlockAchivement("ACHIEVEMENT_ID_LEVEL_4");

            if (CountAttemps <= CountAttempsFor5Stars)
            {
                PlayGamesController.instance.UnlockAchivement("ACHIEVEMENT_ID_LEVEL_4_FIVE_STARS");
            }

            if (SaveController.instance.ValueStarsLevel4 < CountReceivedStars)
            {
                PlayGamesController.instance.ReportScore("LEADERBOARD_ID_LEVEL_4", CountAttemps);

                SaveController.instance.ValueAttemptsLevel4 = CountAttemps;
                SaveController.instance.ValueStarsLevel4 = CountReceivedStars;
            }
        }
        else if (Level == 5)
        {
            PlayGamesController.instance.UnlockAchivement("ACHIEVEMENT_ID_LEVEL_5");

            if (CountAttemps <= CountAttempsFor5Stars)
            {
                PlayGamesController.instance.UnlockAchivement("ACHIEVEMENT_ID_LEVEL_5_FIVE_STARS");
            }

            if (SaveController.instance.ValueStarsLevel5 < CountReceivedStars)
            {
                PlayGamesController.instance.ReportScore("LEADERBOARD_ID_LEVEL_5", CountAttemps);

                SaveController.instance.ValueAttemptsLevel5 = CountAttemps;
                SaveController.instance.ValueStarsLevel5 = CountReceivedStars;
            }
        }
        else if (Level == 6)
        {
            PlayGamesController.instance.UnlockAchivement("ACHIEVEMENT_ID_LEVEL_6");

            if (CountAttemps <= CountAttempsFor5Stars)
            {
                PlayGamesController.instance.UnlockAchivement("ACHIEVEMENT_ID_LEVEL_6_FIVE_STARS");
            }

            if (SaveController.instance.ValueStarsLevel6 < CountReceivedStars)
            {
                PlayGamesController.instance.ReportScore("LEADERBOARD_ID_LEVEL_6", CountAttemps);

                SaveController.instance.ValueAttemptsLevel6 = CountAttemps;
                SaveController.instance.ValueStarsLevel6 = CountReceivedStars;
            }
        }

        // Reported only once level 6 has saved attempts above zero, as the sum of all six saved
        // attempt counts; e.g. 2+1+4+3+2+5 reports 17.
        if (SaveController.instance.ValueAttemptsLevel6 > 0)
        {
            PlayGamesController.instance.ReportScore("LEADERBOARD_ID_ALL_LEVELS", SaveController.instance.ValueAttemptsLevel1 +
                SaveController.instance.ValueAttemptsLevel2 +
                SaveController.instance.ValueAttemptsLevel3 +
                SaveController.instance.ValueAttemptsLevel4 +
                SaveController.instance.ValueAttemptsLevel5 +
                SaveController.instance.ValueAttemptsLevel6);
        }

        // Stars saved here are at most 5 per level, so a total of 30 means five stars on all six
        // levels.
        if (SaveController.instance.ValueStarsLevel1 + SaveController.instance.ValueStarsLevel2 +
                SaveController.instance.ValueStarsLevel3 + SaveController.instance.ValueStarsLevel4 +
                SaveController.instance.ValueStarsLevel5 + SaveController.instance.ValueStarsLevel6 == 30)
        {
            PlayGamesController.instance.UnlockAchivement("ACHIEVEMENT_ID_ALL_STARS");
        }

        // Every level's saved attempt count must be exactly 1.
        if (SaveController.instance.ValueAttemptsLevel1 == 1 && SaveController.instance.ValueAttemptsLevel2 == 1 &&
            SaveController.instance.ValueAttemptsLevel3 == 1 && SaveController.instance.ValueAttemptsLevel4 == 1 &&
            SaveController.instance.ValueAttemptsLevel5 == 1 && SaveController.instance.ValueAttemptsLevel6 == 1)
        {
            PlayGamesController.instance.UnlockAchivement("ACHIEVEMENT_ID_ALL_FIRST_ATTEMPT");
        }
    }
}
