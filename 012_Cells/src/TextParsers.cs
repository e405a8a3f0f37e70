/*
 * Maps strings to text direction and alignment values by lower-casing them and comparing with
 * pooled strings. Input that matches nothing falls back to Context for direction and Right for
 * alignment. Two different pooled strings both yield Center. A null value throws at ToLower.
 */
using System;

internal sealed class TextParsers
{
    internal static TextDirection2 ParseDirection (string value)
    {
        string lower = value.ToLower ();
        if (lower == StringPool.Lookup (-187844478)) return TextDirection2.LeftToRight;
        if (lower == StringPool.Lookup (-187847386)) return TextDirection2.RightToLeft;
        return TextDirection2.Context;
    }

    internal static Alignment8 ParseAlignment (string value)
    {
        string lower = value.ToLower ();
        if (lower == StringPool.Lookup (-187748166)) return Alignment8.Left;
        if (lower == StringPool.Lookup (-187748207)) return Alignment8.Right;
        if (lower == StringPool.Lookup (-187710533)) return Alignment8.Center;
        if (lower == StringPool.Lookup (-187773972)) return Alignment8.Justify;
        if (lower == StringPool.Lookup (-187867472)) return Alignment8.Center;
        if (lower == StringPool.Lookup (-187748209)) return Alignment8.Top;
        if (lower == StringPool.Lookup (-187747483)) return Alignment8.Bottom;
        return Alignment8.Right;
    }
}
