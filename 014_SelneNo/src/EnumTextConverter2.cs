/*
 * Converts ImageMode values to and from the words "none", "round" and "square". Parsing ignores
 * case and throws on any other text instead of returning false.
 */
using System;

internal sealed class EnumTextConverter2 : ValueConverter<ImageMode>
{
    public override string Encode(ImageMode value)
    {
        switch (value)
        {
            case ImageMode.None:
            {
                return "none";
            }
            case ImageMode.Round:
            {
                return "round";
            }
            case ImageMode.Square:
            {
                return "square";
            }
        }
        // Reached only by a value outside the three named members, such as an integer cast to
        // ImageMode.
        throw new ArgumentException("Invalid value");
    }

    public override bool TryParse(string text, out ImageMode value)
    {
        // A null text throws here, before any comparison.
        string a = text.ToLower();
        if (a == "none")
        {
            value = ImageMode.None;
            return true;
        }
        if (a == "round")
        {
            value = ImageMode.Round;
            return true;
        }
        if (a == "square")
        {
            value = ImageMode.Square;
            return true;
        }
        throw new ArgumentException("Invalid value");
    }
}
