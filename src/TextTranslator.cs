/*
 * Sets the sibling TextMeshPro label to the Russian string when the system language is Russian and
 * to the English one otherwise; Awake caches the label for Start.
 */
using TMPro;
using UnityEngine;

public class TextTranslator : MonoBehaviour
{
    private TextMeshProUGUI Text;

    public string EnglishText;

    public string RussianText;

    private void Awake()
    {
        Text = GetComponent<TextMeshProUGUI>();
    }

    void Start()
    {
        if (Application.systemLanguage == SystemLanguage.Russian)
        {
            Text.text = RussianText;
        }
        else
        {
            Text.text = EnglishText;
        }
    }
}
