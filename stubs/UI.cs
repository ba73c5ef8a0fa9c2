// Stand-in for Unity's UI package: only the Image colour that the scripts fade.
namespace UnityEngine.UI;

public class Image : Component
{
    public Color color = new Color(1, 1, 1, 1);
}
