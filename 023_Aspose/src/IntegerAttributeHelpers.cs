// Reads and writes an integer attribute on elements and on their containers.
internal static class IntegerAttributeHelpers
{
    public static void SetIntValue(ElementNode action, int value)
    {
        action[ResourceCache.Lookup(596775785)] = (StringValue)value.ToString();
    }

    public static void SetIntOnContainer(ColorProfile2 actions, int value)
    {
        // When actions.d returns null for the integer key, a new IntegerElement is created and
        // passed to actions.d, and the value is then written to that element.
        ElementNode action = actions.d(ResourceCache.Lookup(596775682));
        if (action == null)
        {
            action = new IntegerElement();
            actions.d(action);
        }

        SetIntValue(action, value);
    }

    public static int? TryReadInt(ElementNode action)
    {
        // A null element, a missing attribute or text that is not a decimal integer all yield
        // null, since int.TryParse fails on null.
        string text = action == null ? null : (string)action[ResourceCache.Lookup(596775785)];
        if (int.TryParse(text, out int result))
        {
            return result;
        }

        return null;
    }

    public static int? TryReadIntFromContainer(ColorProfile2 actions)
    {
        return TryReadInt(actions?.d(ResourceCache.Lookup(596775682)));
    }
}
