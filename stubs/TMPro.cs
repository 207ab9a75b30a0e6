// Stand-in for TextMeshPro (TMPro): not its maker's code. It keeps the text and colour that the game sets.
namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.UI.Graphic
    {
        public string text = "";
    }
}
