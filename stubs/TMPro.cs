// Stand-in for TextMesh Pro's UI text: holds the text it shows.
namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Component
    {
        public string text = "";
    }
}
