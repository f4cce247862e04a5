// Stand-in for the TextMeshPro package (TMPro): a text with its colour, as src/ and the example use it.
namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Component
    {
        public string text = "";
        public UnityEngine.Color color = UnityEngine.Color.white;
    }
}
