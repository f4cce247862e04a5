/*
 * Hides the unlock window at start and, on purchase, sets the unlock flag and reports an
 * achievement.
 */
using UnityEngine;

public class IAPController : MonoBehaviour
{
    public GameObject WindowUnlockLevels;

    void Start()
    {
        WindowUnlockLevels.SetActive(false);
    }
    public void PurchaseUnlockLevels()
    {
        SaveController.instance.IsUnlockLevels = true;
        PlayGamesController.instance.UnlockAchivement("YOUR_ACHIEVEMENT_ID");
    }
}
