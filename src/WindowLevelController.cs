/*
 * Shows the saved total star count. On Activate it asks each LevelControl to activate, then hides
 * the unlock-levels object when levels are already unlocked or training isn't complete.
 */
using TMPro;
using UnityEngine;

public class WindowLevelController : MonoBehaviour
{
    public LevelControl[] Levels;

    public TextMeshProUGUI TextCountStars;

    public GameObject UnlockLevels;

    private void Start()
    {
        SetCountStars();
    }

    public void SetCountStars()
    {
        // Text is " - " followed by the total; e.g. 12 stars shows " - 12".
        TextCountStars.text = " - " + SaveController.instance.ValueStarsAllLevels;
    }

    public void Activate()
    {
        for (int i = 0; i < Levels.Length; i++)
        {
            Levels[i].ActivateLevel();
        }

        if (SaveController.instance.IsUnlockLevels || !SaveController.instance.IsCompleteTraining)
        {
            UnlockLevels.SetActive(false);
        }
    }
}
