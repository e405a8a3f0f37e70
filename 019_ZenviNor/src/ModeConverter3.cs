/*
 * Maps a stored integer to a ColorMode3: 0 is Indexed, 1 is Grayscale, and any other value throws
 * ArgumentException with the value appended.
 */
using System;

internal sealed class ModeConverter3
{
    public static ColorMode3 ToColorMode(int value)
    {
        if (value == 0)
        {
            return ColorMode3.Indexed;
        }

        if (value == 1)
        {
            return ColorMode3.Grayscale;
        }

        throw new ArgumentException(ResourceStrings2.GetString(-922806474) + value.ToString());
    }
}
