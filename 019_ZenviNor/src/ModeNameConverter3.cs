/*
 * Maps each of twelve ModeKind3 members to a fixed resource string and back. Encode and TryParse
 * use the same string per member, so an encoded value parses back to its member only when that
 * string is lower case. Both directions throw ArgumentException on unknown input instead of
 * reporting failure through a return value.
 */
using System;
using ZenviNor.FileFormats.Cad.CadConstants.Dimensions;

internal sealed class ModeNameConverter3 : EnumConverterBase<ModeKind3>
{
    /// <summary>
    /// Members outside Mode0–Mode11, such as an out-of-range cast integer, throw ArgumentException.
    /// </summary>
    public override string Encode(ModeKind3 value)
    {
        return value switch
        {
            ModeKind3.Mode0 => ResourceStrings2.GetString(-923524676),
            ModeKind3.Mode1 => ResourceStrings2.GetString(-923524693),
            ModeKind3.Mode2 => ResourceStrings2.GetString(-923524735),
            ModeKind3.Mode3 => ResourceStrings2.GetString(-923524705),
            ModeKind3.Mode4 => ResourceStrings2.GetString(-923524760),
            ModeKind3.Mode5 => ResourceStrings2.GetString(-923524742),
            ModeKind3.Mode6 => ResourceStrings2.GetString(-923524787),
            ModeKind3.Mode7 => ResourceStrings2.GetString(-923524772),
            ModeKind3.Mode8 => ResourceStrings2.GetString(-923524810),
            ModeKind3.Mode9 => ResourceStrings2.GetString(-923524860),
            ModeKind3.Mode10 => ResourceStrings2.GetString(-923524845),
            ModeKind3.Mode11 => ResourceStrings2.GetString(-923524379),
            _ => throw new ArgumentException(ResourceStrings2.GetString(-923334613)),
        };
    }

    public override bool TryParse(string fromVal, out ModeKind3 result)
    {
        // The input is lower-cased with the current culture before an ordinal == comparison. Input
        // matching is therefore case-insensitive, but a stored string containing capitals never
        // matches. A null input throws NullReferenceException here.
        string text = fromVal.ToLower();
        // The checks run in member order and the first equal string wins, so if two resource
        // strings were identical the lower member would be returned.
        if (text == ResourceStrings2.GetString(-923524676))
        {
            result = ModeKind3.Mode0;
            return true;
        }

        if (text == ResourceStrings2.GetString(-923524693))
        {
            result = ModeKind3.Mode1;
            return true;
        }

        if (text == ResourceStrings2.GetString(-923524735))
        {
            result = ModeKind3.Mode2;
            return true;
        }

        if (text == ResourceStrings2.GetString(-923524705))
        {
            result = ModeKind3.Mode3;
            return true;
        }

        if (text == ResourceStrings2.GetString(-923524760))
        {
            result = ModeKind3.Mode4;
            return true;
        }

        if (text == ResourceStrings2.GetString(-923524742))
        {
            result = ModeKind3.Mode5;
            return true;
        }

        if (text == ResourceStrings2.GetString(-923524787))
        {
            result = ModeKind3.Mode6;
            return true;
        }

        if (text == ResourceStrings2.GetString(-923524772))
        {
            result = ModeKind3.Mode7;
            return true;
        }

        if (text == ResourceStrings2.GetString(-923524810))
        {
            result = ModeKind3.Mode8;
            return true;
        }

        if (text == ResourceStrings2.GetString(-923524860))
        {
            result = ModeKind3.Mode9;
            return true;
        }

        if (text == ResourceStrings2.GetString(-923524845))
        {
            result = ModeKind3.Mode10;
            return true;
        }

        if (text == ResourceStrings2.GetString(-923524379))
        {
            result = ModeKind3.Mode11;
            return true;
        }

        // No match throws instead of returning false, so true is the only value this method ever
        // returns and callers must catch ArgumentException.
        throw new ArgumentException(ResourceStrings2.GetString(-923431729));
    }
}
