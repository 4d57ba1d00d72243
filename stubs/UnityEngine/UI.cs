// Stand-in for the Unity engine (UnityEngine.UI): only the members this game calls, working plainly.
namespace UnityEngine.UI;

public class Graphic : MonoBehaviour
{
    public Color color = Color.white;
}

public class Text : Graphic
{
    public string text;
}

public class Image : Graphic
{
    public float fillAmount = 1;
}

public class CanvasScaler : MonoBehaviour
{
    public Vector2 referenceResolution;
    public float matchWidthOrHeight;
}
