// Stand-in for Unity's UI package (UnityEngine.UI): the slider and image members that src/ and the example use.
namespace UnityEngine.UI
{
    public class Slider : Component
    {
        public float value;
    }

    public class Image : Component
    {
        public Sprite sprite;
    }
}
