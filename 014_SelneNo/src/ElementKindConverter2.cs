/*
 * Converts ElementKind values to and from strings for the ValueConverter base, using twelve
 * decoded strings, one per kind. Encode switches on the kind. TryParse checks the lowercased input
 * against the same strings in the same order, so a string produced by Encode parses back to the
 * kind it came from. When adding a kind, give it a case in Encode and a branch in TryParse with
 * the same string id. Otherwise it either fails to encode or cannot be parsed back.
 */
using System;

internal sealed class ElementKindConverter2 : ValueConverter<ElementKind>
{
    /// <summary>
    /// Each case decodes its string on every call, and no result is cached.
    /// </summary>
    public override string Encode(ElementKind value)
    {
        switch (value)
        {
            case ElementKind.Root:
                return StringDecoder.DecodeString(312694298);
            case ElementKind.Group:
                return StringDecoder.DecodeString(312695104);
            case ElementKind.Path:
                return StringDecoder.DecodeString(312696539);
            case ElementKind.Text:
                return StringDecoder.DecodeString(312696555);
            case ElementKind.Image:
                return StringDecoder.DecodeString(312695186);
            case ElementKind.Rectangle:
                return StringDecoder.DecodeString(312695203);
            case ElementKind.Ellipse:
                return StringDecoder.DecodeString(312695172);
            case ElementKind.Line:
                return StringDecoder.DecodeString(312695221);
            case ElementKind.Polygon:
                return StringDecoder.DecodeString(312695238);
            case ElementKind.Polyline:
                return StringDecoder.DecodeString(312695256);
            case ElementKind.Clip:
                return StringDecoder.DecodeString(312695290);
            case ElementKind.Mask:
                return StringDecoder.DecodeString(312694335);
        }
        // Thrown for any enum value without a case above, such as a newly added kind or a cast
        // integer. The message id is the one the other converters use for encode failures.
        throw new ArgumentException(StringDecoder.DecodeString(312690325));
    }

    public override bool TryParse(string value, out ElementKind outValue)
    {
        // The input is lowercased once, using the current culture, and then compared in turn
        // against each decoded string. The first match wins, so if two ids ever decoded to equal
        // text, the earlier kind would be returned. A null value throws before any comparison.
        string lowered = value.ToLower();
        if (lowered == StringDecoder.DecodeString(312694298))
        {
            outValue = ElementKind.Root;
            return true;
        }
        if (lowered == StringDecoder.DecodeString(312695104))
        {
            outValue = ElementKind.Group;
            return true;
        }
        if (lowered == StringDecoder.DecodeString(312696539))
        {
            outValue = ElementKind.Path;
            return true;
        }
        if (lowered == StringDecoder.DecodeString(312696555))
        {
            outValue = ElementKind.Text;
            return true;
        }
        if (lowered == StringDecoder.DecodeString(312695186))
        {
            outValue = ElementKind.Image;
            return true;
        }
        if (lowered == StringDecoder.DecodeString(312695203))
        {
            outValue = ElementKind.Rectangle;
            return true;
        }
        if (lowered == StringDecoder.DecodeString(312695172))
        {
            outValue = ElementKind.Ellipse;
            return true;
        }
        if (lowered == StringDecoder.DecodeString(312695221))
        {
            outValue = ElementKind.Line;
            return true;
        }
        if (lowered == StringDecoder.DecodeString(312695238))
        {
            outValue = ElementKind.Polygon;
            return true;
        }
        if (lowered == StringDecoder.DecodeString(312695256))
        {
            outValue = ElementKind.Polyline;
            return true;
        }
        if (lowered == StringDecoder.DecodeString(312695290))
        {
            outValue = ElementKind.Clip;
            return true;
        }
        if (lowered == StringDecoder.DecodeString(312694335))
        {
            outValue = ElementKind.Mask;
            return true;
        }
        // Parse failure throws ArgumentException instead of returning false. It uses a different
        // message id from the Encode failure, and that id matches the one ColorSpaceConverter2
        // uses.
        throw new ArgumentException(StringDecoder.DecodeString(312694503));
    }
}
