using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Review prompt; any rating marks the review as done, and only 4 or 5 stars open the store page.
/// </summary>
public class WindowReview : MonoBehaviour
{
    public TextMeshProUGUI TextThanks;

    public GameObject ButtonGo;

    public Sprite EnableStar;

    public Sprite DisableStar;

    public Image[] ButtonsRating;

    public void SetReview(int rating)
    {
        TextThanks.gameObject.SetActive(true);
        ButtonGo.SetActive(true);
        SaveController.instance.IsGameReview = true;

        // Stars up to the rating light up; the rest go dark, so a lower pick after a higher one shows.
        for (int i = 0; i < ButtonsRating.Length; i++)
        {
            ButtonsRating[i].sprite = i < rating ? EnableStar : DisableStar;
        }

        if (rating > 3)
        {
            Application.OpenURL("market://details?id=com.MelvoTec.SurfGO");
        }
    }
}
