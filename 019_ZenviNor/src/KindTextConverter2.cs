/*
 * Converts ShapeKind values to and from text stored in resource strings, using the same string in
 * each direction. TryParse lowercases its input before comparing, so Encode's output parses back
 * only if the resource text is lowercase. Unknown text throws ArgumentException instead of
 * returning false.
 */
using System;

internal sealed class KindTextConverter2 : EnumConverterBase<ShapeKind>
{
    public override string Encode(ShapeKind value)
    {
        switch (value)
        {
            case ShapeKind.Line:
                return ResourceStrings2.GetString(-923524676);
            case ShapeKind.Arc:
                return ResourceStrings2.GetString(-923520907);
            case ShapeKind.Circle:
                return ResourceStrings2.GetString(-923520955);
            default:
                // Any other value, such as a cast integer outside the enum, throws.
                throw new ArgumentException(ResourceStrings2.GetString(-923334613));
        }
    }

    public override bool TryParse(string text, out ShapeKind value)
    {
        // Null text throws here, and ToLower uses the current culture.
        var lower = text.ToLower();
        if (lower == ResourceStrings2.GetString(-923524676))
        {
            value = ShapeKind.Line;
            return true;
        }

        if (lower == ResourceStrings2.GetString(-923520907))
        {
            value = ShapeKind.Arc;
            return true;
        }

        if (lower == ResourceStrings2.GetString(-923520955))
        {
            value = ShapeKind.Circle;
            return true;
        }

        throw new ArgumentException(ResourceStrings2.GetString(-923334613));
    }
}
