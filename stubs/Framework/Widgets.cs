// Stand-in for the maker's framework UI wrappers (DaldanexButton, DaldanexImage, DaldanexText,
// DaldanexSlider, DaldanexMask) and DaldanexUITool: plain replacement so the project's code runs here.
// Each wrapper's engine UI component lives on the wrapper's own GameObject (RequireComponent adds it;
// the property adds it if it is missing), so the wrapper's object is what is clicked or shown.
using UnityEngine;
using UnityEngine.UI;

static class WidgetPart
{
    internal static T On<T>(Component owner) where T : Component
    {
        var c = owner.GetComponent<T>();
        return c != null ? c : owner.gameObject.AddComponent<T>();
    }
}

[RequireComponent(typeof(Button))]
public class DaldanexButton : MonoBehaviour
{
    /// <summary>The button's label (a child of the button).</summary>
    public DaldanexText m_buttonText;
    public Button m_button => WidgetPart.On<Button>(this);
}

[RequireComponent(typeof(Image))]
public class DaldanexImage : MonoBehaviour
{
    public Image m_image => WidgetPart.On<Image>(this);
    /// <summary>Shows the atlas's sprite of that name (art is not shipped: a blank sprite carrying the name).</summary>
    public void CreateSprite(string atlas, string spriteName) => m_image.sprite = new Sprite { name = spriteName };
}

[RequireComponent(typeof(Text))]
public class DaldanexText : MonoBehaviour
{
    public string Text { get => WidgetPart.On<Text>(this).text; set => WidgetPart.On<Text>(this).text = value; }
}

[RequireComponent(typeof(Slider))]
public class DaldanexSlider : MonoBehaviour
{
    public Slider m_slider => WidgetPart.On<Slider>(this);
}

public class DaldanexMask : MonoBehaviour { }

public static class DaldanexUITool
{
    /// <summary>Destroys every child of parent.</summary>
    public static void ClearChildren(Transform parent)
    {
        foreach (Transform child in parent) Object.Destroy(child.gameObject);
    }
}
