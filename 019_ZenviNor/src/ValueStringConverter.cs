/*
 * Maps the four ImageFillMode values to names from the resource table and back again. Encode
 * throws ArgumentException for any other value. TryParse lowercases its input and compares it
 * against the same four names in order, returning the first mode that matches.
 */
using System;

internal sealed class ValueStringConverter : EnumConverterBase<ImageFillMode>
{
    public override string Encode(ImageFillMode value)
    {
        switch (value)
        {
            case ImageFillMode.Stretch:
                return ResourceStrings2.GetString(-923520673);
            case ImageFillMode.Tile:
                return ResourceStrings2.GetString(-923520693);
            case ImageFillMode.Outline:
                return ResourceStrings2.GetString(-923520083);
            case ImageFillMode.Mask:
                return ResourceStrings2.GetString(-923523381);
            default:
                // Also reached for any numeric value cast to ImageFillMode that is not one of the
                // four named members.
                throw new ArgumentException(ResourceStrings2.GetString(-923334613));
        }
    }

    public override bool TryParse(string str, out ImageFillMode result)
    {
        // ToLower uses the current culture and the comparisons are exact, so a name held with
        // uppercase letters in the resource table can never match; a null input throws
        // NullReferenceException here.
        string lower = str.ToLower();
        if (lower == ResourceStrings2.GetString(-923520673))
        {
            result = ImageFillMode.Stretch;
            return true;
        }
        if (lower == ResourceStrings2.GetString(-923520693))
        {
            result = ImageFillMode.Tile;
            return true;
        }
        if (lower == ResourceStrings2.GetString(-923520083))
        {
            result = ImageFillMode.Outline;
            return true;
        }
        if (lower == ResourceStrings2.GetString(-923523381))
        {
            result = ImageFillMode.Mask;
            return true;
        }
        // An unknown name returns false, following the usual Try pattern.
        result = default(ImageFillMode);
        return false;
    }
}
