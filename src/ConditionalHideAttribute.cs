using UnityEngine;

/// <summary>
/// Inspector attribute: the field shows only when the named bool field allows it. With no editor
/// here it holds its two arguments and nothing more.
/// </summary>
public class ConditionalHideAttribute : PropertyAttribute
{
    public string conditionalSourceField;
    public bool hideInInspector;

    public ConditionalHideAttribute(string conditionalSourceField, bool hideInInspector)
    {
        this.conditionalSourceField = conditionalSourceField;
        this.hideInInspector = hideInInspector;
    }
}
