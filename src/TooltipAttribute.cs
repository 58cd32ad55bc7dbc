/// <summary>
/// Holds a text string for marked fields; the text cannot change after construction.
/// </summary>
public class TooltipAttribute: UnityEngine.PropertyAttribute
{
    public readonly string text;
    
    public TooltipAttribute(string text)
    {
        this.text = text;
    }
}
