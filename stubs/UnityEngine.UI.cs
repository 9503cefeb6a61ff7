// Stand-in for Unity's UI widgets (UnityEngine.UI): only the values that the scripts read and write; nothing is drawn.
namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }

    public class Image : Component
    {
        float fill = 1f;

        // Kept between 0 and 1, as in Unity.
        public float fillAmount
        {
            get => fill;
            set => fill = System.Math.Clamp(value, 0f, 1f);
        }
    }
}
