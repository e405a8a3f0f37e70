/*
 * Exposes a bound StringValueHolder's text as a name with one leading slash dropped, so "/F1"
 * yields "F1".
 */
using System;

internal sealed class ElementName : IRendererBinder
{
    private StringValueHolder valueHolder;

    public ElementName()
    {
    }

    public AiNodeType hid()
    {
        return AiNodeType.Name;
    }

    public string GetName()
    {
        if (valueHolder.GetText().StartsWith("/"))
        {
            return valueHolder.GetText().Substring(1);
        }
        return valueHolder.GetText();
    }

    public void Bind(TextBase element)
    {
        // Must run before GetName; the cast throws for any other TextBase.
        valueHolder = (StringValueHolder) element;
    }
}
