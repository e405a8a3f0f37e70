/*
 * Maps CSS media type keywords to and from the MediaType enum for an enum converter base. ToString
 * gives the lowercase keyword for each of the ten named values and throws for any other value.
 * TryParse lowercases its input, narrows the candidates by length and then by one key character,
 * and confirms with a full string comparison. When nothing matches it returns None with false.
 */
using Aspose.Css.Model.Type;

/// <summary>
/// Converts MediaTypes string representation to Aspose.Css.Model.Type.MediaType.
/// </summary>
internal sealed class MediaTypeConverter : EnumConverterBase<MediaType>
{
    public MediaTypeConverter()
    {
    }

    /// <summary>
    /// Converts media type string representation.
    /// </summary>
    /// <param name="value">Media type value.</param>
    /// <returns>Media type string representation.</returns>
    public override string ToString(MediaType value)
    {
        // MediaType.None and any value not listed reach the default case and throw
        // ArgumentException. So the None that TryParse returns on failure cannot be turned back
        // into a keyword.
        switch (value)
        {
            case MediaType.All:
                return "all";
            case MediaType.Braille:
                return "braille";
            case MediaType.Embossed:
                return "embossed";
            case MediaType.Handheld:
                return "handheld";
            case MediaType.Print:
                return "print";
            case MediaType.Projection:
                return "projection";
            case MediaType.Screen:
                return "screen";
            case MediaType.Speech:
                return "speech";
            case MediaType.Tty:
                return "tty";
            case MediaType.Tv:
                return "tv";
            default:
                throw new System.ArgumentException("Invalid value for MediaTypes");
        }
    }

    /// <summary>
    /// Tries to convert string to Aspose.Css.Model.Type.MediaTypes.
    /// </summary>
    /// <param name="value">String representation.</param>
    /// <param name="returnValue">Returned value as Aspose.Css.Model.Type.MediaTypes.</param>
    /// <returns>Returns true if conversion suceded.</returns>
    public override bool TryParse(string value, out MediaType returnValue)
    {
        // Matching ignores case: "Print" and "PRINT" both become "print". ToLower uses the current
        // culture's casing rules.
        var tmp = value.ToLower();
        if (tmp != null)
        {
            var len = tmp.Length;
            // Dispatching on length first means each input is compared in full against at most one
            // or two keywords. For example, "tv" is checked only against "tv".
            switch (len)
            {
                // Both three-letter keywords start with different letters, so the first character
                // picks the single candidate.
                case 3:
                    switch (tmp[0])
                    {
                        case 'a':
                            if (tmp == "all")
                            {
                                returnValue = MediaType.All;
                                return true;
                            }
                            break;
                        case 't':
                            if (tmp == "tty")
                            {
                                returnValue = MediaType.Tty;
                                return true;
                            }
                            break;
                    }

                    break;
                // "embossed" and "handheld" share length 8 but differ in their first letter.
                case 8:
                    switch (tmp[0])
                    {
                        case 'e':
                            if (tmp == "embossed")
                            {
                                returnValue = MediaType.Embossed;
                                return true;
                            }
                            break;
                        case 'h':
                            if (tmp == "handheld")
                            {
                                returnValue = MediaType.Handheld;
                                return true;
                            }
                            break;
                    }

                    break;
                // Uses the second character because "screen" and "speech" both start with 's'. For
                // "Screen", the lowercased tmp[1] is 'c', which leads to MediaType.Screen.
                case 6:
                    switch (tmp[1])
                    {
                        case 'c':
                            if (tmp == "screen")
                            {
                                returnValue = MediaType.Screen;
                                return true;
                            }
                            break;
                        case 'p':
                            if (tmp == "speech")
                            {
                                returnValue = MediaType.Speech;
                                return true;
                            }
                            break;
                    }

                    break;
                // Each remaining length has exactly one keyword, so a full comparison decides
                // directly.
                case 7:
                    if (tmp == "braille")
                    {
                        returnValue = MediaType.Braille;
                        return true;
                    }
                    break;
                case 5:
                    if (tmp == "print")
                    {
                        returnValue = MediaType.Print;
                        return true;
                    }
                    break;
                case 10:
                    if (tmp == "projection")
                    {
                        returnValue = MediaType.Projection;
                        return true;
                    }
                    break;
                case 2:
                    if (tmp == "tv")
                    {
                        returnValue = MediaType.Tv;
                        return true;
                    }
                    break;
            }
        }

        // Failed lookups end here. For example, "aural" has length 5 but is not "print", so
        // returnValue is None and the result is false.
        returnValue = MediaType.None;
        return false;
    }
}
