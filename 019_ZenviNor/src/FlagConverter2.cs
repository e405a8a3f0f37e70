/*
 * Converts the two-valued Flag2 to and from text using two resource strings. Encoding throws
 * ArgumentException for any other value; parsing lower-cases the input and reports failure through
 * its return value.
 */
using System;

internal sealed class FlagConverter2 : EnumConverterBase<Flag2>
{
    public override string Encode(Flag2 e)
    {
        if (e == Flag2.False)
            return ResourceStrings2.GetString(-923517456);
        if (e == Flag2.True)
            return ResourceStrings2.GetString(-923517494);
        throw new ArgumentException(ResourceStrings2.GetString(-923334613));
    }

    public override bool TryParse(string s, out Flag2 result)
    {
        // Matching ignores case; a null string returns false.
        string lower = s == null ? null : s.ToLower();
        // The lowered input is compared with the resource strings exactly as returned, so a match
        // needs them stored in lower case.
        if (lower == ResourceStrings2.GetString(-923517456))
        {
            result = Flag2.False;
            return true;
        }
        if (lower == ResourceStrings2.GetString(-923517494))
        {
            result = Flag2.True;
            return true;
        }
        result = default(Flag2);
        return false;
    }
}
