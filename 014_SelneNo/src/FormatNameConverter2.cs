/*
 * Converts ImageFormat2 values to and from three decoded names. Encode maps each of the three
 * members to its name, and TryParse compares lowercased input against the same names.
 */
using System;

internal sealed class FormatNameConverter2 : ValueConverter<ImageFormat2>
{
    public override string Encode(ImageFormat2 value)
    {
        switch (value)
        {
            case ImageFormat2.First:
                return StringDecoder.DecodeString(312698441);
            case ImageFormat2.Second:
                return StringDecoder.DecodeString(312698460);
            case ImageFormat2.Third:
                return StringDecoder.DecodeString(312695084);
            // Any other value, such as an integer cast to the enum outside the three members,
            // raises ArgumentException.
            default:
                throw new ArgumentException(StringDecoder.DecodeString(312690325));
        }
    }

    public override bool TryParse(string text, out ImageFormat2 value)
    {
        // Input is lowercased first, so mixed-case text matches any name that is itself lowercase.
        // Text matching no name reaches the throw at the end, so this method either returns true
        // or throws.
        string lower = text.ToLower();
        if (lower == StringDecoder.DecodeString(312698441))
        {
            value = ImageFormat2.First;
            return true;
        }

        if (lower == StringDecoder.DecodeString(312698460))
        {
            value = ImageFormat2.Second;
            return true;
        }

        if (lower == StringDecoder.DecodeString(312695084))
        {
            value = ImageFormat2.Third;
            return true;
        }

        throw new ArgumentException(StringDecoder.DecodeString(312690325));
    }
}
