/*
 * Swaps the active stage for the next one behind a white flash, optionally setting the player's
 * max speed; Finish flashes and reports a win.
 */
using UnityEngine;

public class Transition : MonoBehaviour
{
    public GameObject CurrentStage;
    public GameObject NextStage;
    public GameObject PointTransition;
    public float NewMaxSpeedForPlayer;
    public bool IsFinish;

    public void Transit()
    {
        // Zero means the current max speed is kept.
        if(NewMaxSpeedForPlayer != 0)
        {
            GameController.instance.Player.MaxSpeed = NewMaxSpeedForPlayer;
        }

        HudController.instance.ActivateWhiteWindow();
        CurrentStage.SetActive(false);
        NextStage.SetActive(true);
    }

    public void Finish()
    {
        HudController.instance.ActivateWhiteWindow();
        GameController.instance.PlayerWin();
    }
}
