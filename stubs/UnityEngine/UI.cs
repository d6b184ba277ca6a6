// Stand-in for the UnityEngine.UI components that the scripts use, written from their calls, not
// from Unity's source. Nothing is drawn.
namespace UnityEngine.UI
{
    public class Toggle : MonoBehaviour
    {
        public bool isOn { get; set; }

        public override string ToString() => $"Toggle isOn {isOn}";
    }

    public class Text : MonoBehaviour
    {
        public string text;

        public override string ToString() => $"Text \"{text}\"";
    }

    public class Outline : MonoBehaviour
    {
        public Color effectColor;

        public override string ToString() => $"Outline effectColor {effectColor}";
    }
}
