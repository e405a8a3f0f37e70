/*
 * Maps Orientation values to text and back. ToText gives "none", "linearized", or a decoded string
 * for any other value, while TryParse accepts only those two words and throws on anything else.
 */
using System;

internal static class OrientationText
{
    public static string ToText(Orientation value)
    {
        if (value == Orientation.None)
        {
            return "none";
        }
        if (value == Orientation.Linearized)
        {
            return "linearized";
        }
        return StringDecoder.DecodeString(313132777);
    }

    public static bool TryParse(string text, out Orientation value)
    {
        string str = text.ToLower().Trim();
        if (str == "none")
        {
            value = Orientation.None;
            return true;
        }
        if (str == "linearized")
        {
            value = Orientation.Linearized;
            return true;
        }
        throw new ArgumentException("Invalid value");
    }
}
