/*
 * Sets up one level entry in the level menu from saved progress kept in SaveController. On Start
 * it shows or hides a lock panel depending on the saved star total and the global unlock flag. It
 * then loads this level's best attempt count and compares it against five attempt thresholds,
 * which sets the star count, colors the labels, plays the star animations and fills the star
 * icons. StartLevel copies the thresholds into SaveController, then either starts the level
 * through MenuController or swaps to the unlock window, and saves in both cases.
 */
using TMPro;

using UnityEngine;
using UnityEngine.UI;

public class LevelControl : MonoBehaviour
{
    /// <summary>
    /// Picks which saved attempt counter is read; only values 1 to 7 map to one, and any other
    /// value leaves ValLevelAttempts as it was.
    /// </summary>
    public int ValLevel;
    public int ValLevelAttempts;
    /// <summary>
    /// Set by ActivateLevel to a value from 0 to 5, and used as the number of Stars entries
    /// switched to the enabled sprite.
    /// </summary>
    public int CountReceivedStars;
    public int NeedStars;
    public GameObject LockBlock;
    public TextMeshProUGUI TextLockStars;
    public Image[] Stars;
    public Sprite IconEnableStar;
    public Sprite IconDisableStar;
    public TextMeshProUGUI TextLevelAttempts;
    /// <summary>
    /// Index 0 shows the 1-star threshold and index 4 the 5-star one; this array, Stars and
    /// AnimatorsStar each need at least five entries.
    /// </summary>
    public TextMeshProUGUI[] TextMinAttempts;
    public Animator[] AnimatorsStar;
    /// <summary>
    /// Thresholds are upper limits on attempts, so fewer attempts earn more stars. The tiers are
    /// tested from 5 stars down and the first match wins: with 5-star = 3, 4-star = 5 and 6 saved
    /// attempts, the result drops to the 3-star test.
    /// </summary>
    public int CountAttempsFor5Stars;
    public int CountAttempsFor4Stars;
    public int CountAttempsFor3Stars;
    public int CountAttempsFor2Stars;
    public int CountAttempsFor1Stars;
    public GameObject WindowUnlockLevels;
    public GameObject WindowSelectLevels;

    public void Start()
    {
        ActivateLevel();
    }

    //Активизация данного уровня
    public void ActivateLevel()
    {
        // The level counts as locked only when the star total is short and the unlock flag is also
        // off; either one alone opens it.
        if(SaveController.instance.ValueStarsAllLevels < NeedStars && SaveController.instance.IsUnlockLevels == false)
        {
            //Показать блок требований что бы пройти данный уровень
            LockBlock.SetActive(true);
            // Uses TextMeshPro rich-text color tags to draw the current total in red, the slash in
            // white and the required total in the default color, for example "7 / 12".
            TextLockStars.text = "<#" + "FF1100" + ">" + SaveController.instance.ValueStarsAllLevels + "</color>" + "<#" + "FFFFFF" + ">" + " / " + "</color>" + NeedStars;
        }
        else
        {
            LockBlock.SetActive(false);
        }
        
        if(ValLevel == 1)
        {
            ValLevelAttempts = SaveController.instance.ValueAttemptsLevel1;
        }
        else if (ValLevel == 2)
        {
            ValLevelAttempts = SaveController.instance.ValueAttemptsLevel2;
        }
        else if (ValLevel == 3)
        {
            ValLevelAttempts = SaveController.instance.ValueAttemptsLevel3;
        }
        else if (ValLevel == 4)
        {
            ValLevelAttempts = SaveController.instance.ValueAttemptsLevel4;
        }
        else if (ValLevel == 5)
        {
            ValLevelAttempts = SaveController.instance.ValueAttemptsLevel5;
        }
        else if (ValLevel == 6)
        {
            ValLevelAttempts = SaveController.instance.ValueAttemptsLevel6;
        }
        else if (ValLevel == 7)
        {
            ValLevelAttempts = SaveController.instance.ValueAttemptsLevel7;
        }

        //Показать необходимое кол-во попыток для получения определенного кол-во звезд
        TextMinAttempts[0].text = CountAttempsFor1Stars.ToString();
        TextMinAttempts[1].text = CountAttempsFor2Stars.ToString();
        TextMinAttempts[2].text = CountAttempsFor3Stars.ToString();
        TextMinAttempts[3].text = CountAttempsFor4Stars.ToString();
        TextMinAttempts[4].text = CountAttempsFor5Stars.ToString();

        //Проверить кол-во попыток для получения максимального кол-во звезд
        if (ValLevelAttempts != 0 && ValLevelAttempts <= CountAttempsFor5Stars)
        {
            CountReceivedStars = 5;

            // Only this branch and the 0-star branch set the attempts label color, so the middle
            // tiers keep the color it already had.
            TextLevelAttempts.color = Color.yellow;

            TextMinAttempts[0].color = Color.yellow;
            TextMinAttempts[1].color = Color.yellow;
            TextMinAttempts[2].color = Color.yellow;
            TextMinAttempts[3].color = Color.yellow;
            TextMinAttempts[4].color = Color.yellow;

            AnimatorsStar[0].Play("Animation Star");
            AnimatorsStar[1].Play("Animation Star");
            AnimatorsStar[2].Play("Animation Star");
            AnimatorsStar[3].Play("Animation Star");
            AnimatorsStar[4].Play("Animation Star");
        }
        else if (ValLevelAttempts != 0 && ValLevelAttempts <= CountAttempsFor4Stars)
        {
            CountReceivedStars = 4;

            TextMinAttempts[0].color = Color.yellow;
            TextMinAttempts[1].color = Color.yellow;
            TextMinAttempts[2].color = Color.yellow;
            TextMinAttempts[3].color = Color.yellow;
            // The threshold labels for tiers that were reached turn yellow and the rest turn red;
            // for example, 4 stars leaves only the 5-star label red.
            TextMinAttempts[4].color = Color.red;

            AnimatorsStar[0].Play("Animation Star");
            AnimatorsStar[1].Play("Animation Star");
            AnimatorsStar[2].Play("Animation Star");
            AnimatorsStar[3].Play("Animation Star");
        }
        else if (ValLevelAttempts != 0 && ValLevelAttempts <= CountAttempsFor3Stars)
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
        else if (ValLevelAttempts != 0 && ValLevelAttempts <= CountAttempsFor2Stars)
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
        else if (ValLevelAttempts != 0 && ValLevelAttempts <= CountAttempsFor1Stars)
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
            CountReceivedStars = 0;

            TextLevelAttempts.color = Color.red;

            TextMinAttempts[0].color = Color.red;
            TextMinAttempts[1].color = Color.red;
            TextMinAttempts[2].color = Color.red;
            TextMinAttempts[3].color = Color.red;
            TextMinAttempts[4].color = Color.red;
        }

        if(ValLevelAttempts == 0)
        {
            TextLevelAttempts.text = "-";
        }
        else
        {
            TextLevelAttempts.text = ValLevelAttempts.ToString();
        }
      
        // Turns on the first CountReceivedStars icons; icons past that count keep the sprite they
        // already had.
        for (int a = 0; a < CountReceivedStars; a++)
        {
            Stars[a].sprite = IconEnableStar;
        }
    }

    //Начать данный уровней
    public void StartLevel()
    {
        // The thresholds are copied before the unlock check, so SaveController receives them even
        // when the level stays locked.
        SaveController.instance.CountAttempsFor1Stars = CountAttempsFor1Stars;
        SaveController.instance.CountAttempsFor2Stars = CountAttempsFor2Stars;
        SaveController.instance.CountAttempsFor3Stars = CountAttempsFor3Stars;
        SaveController.instance.CountAttempsFor4Stars = CountAttempsFor4Stars;
        SaveController.instance.CountAttempsFor5Stars = CountAttempsFor5Stars;

        // Applies the same unlock test as ActivateLevel, inverted.
        if (SaveController.instance.ValueStarsAllLevels >= NeedStars || SaveController.instance.IsUnlockLevels == true)
        {
            MenuController.instance.StartGame(ValLevel);
        }
        else
        {
            WindowUnlockLevels.SetActive(true);

            WindowSelectLevels.SetActive(false);
        }

        // Runs after either branch, including right after StartGame is called.
        SaveController.instance.SaveAllDatas();
    }
}
