/*
 * Static holder with a private constructor and one shared Random. It also holds two encodings that
 * Initializer.wvg resolves from StringTable names when the type initializes.
 */
using System;

#pragma warning disable 108

internal sealed class TextEncodingHolder
{
    private TextEncodingHolder()
    {
    }

    private static System.Text.Encoding encoding = Initializer.wvg(StringTable.szd(1625716309));
    private static System.Text.Encoding alternateEncoding = Initializer.wvg(StringTable.szd(1625716290));

    private static System.Random random = new Random();
}

#pragma warning restore 108
