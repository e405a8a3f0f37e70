/*
 * Converts StateKind values to and from resource strings looked up by numeric key. Encode and
 * TryParse share the key for each of the eight members, so a string produced by Encode parses back
 * to the same member when that string is lowercase.
 */
using System;

internal sealed class StateNameCodec : EnumConverterBase<StateKind>
{
    public override string Encode(StateKind value) {
        switch (value)
        {
            case StateKind.NONE: // NONE
                return ResourceStrings2.GetString(-923524760);
            case StateKind.AVG_4: // AVG_4
                return ResourceStrings2.GetString(-923524742);
            case StateKind.AVG_8: // AVG_8
                return ResourceStrings2.GetString(-923524787);
            case StateKind.AVG_16: // AVG_16
                return ResourceStrings2.GetString(-923524772);
            case StateKind.FLAT: // FLAT
                return ResourceStrings2.GetString(-923524810);
            case StateKind.COMPRESSED: // COMPRESSED
                return ResourceStrings2.GetString(-923524860);
            case StateKind.VECTOR_4: // VECTOR_4
                return ResourceStrings2.GetString(-923524845);
            case StateKind.VECTOR_8: // VECTOR_8
                return ResourceStrings2.GetString(-923524379);
            // Values outside the eight members, such as an integer cast to StateKind, throw
            // instead of encoding.
            default:
                throw new ArgumentException(ResourceStrings2.GetString(-923334613));
        }
    }
    /// <summary>
    /// Tests keys in member order and returns on the first equal one; it never returns false,
    /// throwing ArgumentException when nothing matches.
    /// </summary>
    public override bool TryParse(string text, out StateKind value)
    {
        // Lowering only the input lets mixed-case text, such as a capitalized name, still match a
        // lowercase key; null text throws here.
        string lowered = text.ToLower();
        if (lowered == ResourceStrings2.GetString(-923524760))
        {
            value = StateKind.NONE;
            return true;
        }
        if (lowered == ResourceStrings2.GetString(-923524742))
        {
            value = StateKind.AVG_4;
            return true;
        }
        if (lowered == ResourceStrings2.GetString(-923524787))
        {
            value = StateKind.AVG_8;
            return true;
        }
        if (lowered == ResourceStrings2.GetString(-923524772))
        {
            value = StateKind.AVG_16;
            return true;
        }
        if (lowered == ResourceStrings2.GetString(-923524810))
        {
            value = StateKind.FLAT;
            return true;
        }
        if (lowered == ResourceStrings2.GetString(-923524860))
        {
            value = StateKind.COMPRESSED;
            return true;
        }
        if (lowered == ResourceStrings2.GetString(-923524845))
        {
            value = StateKind.VECTOR_4;
            return true;
        }
        if (lowered == ResourceStrings2.GetString(-923524379))
        {
            value = StateKind.VECTOR_8;
            return true;
        }
        // Empty or unknown text ends here, with the same message key Encode uses.
        throw new ArgumentException(ResourceStrings2.GetString(-923334613));
    }
}
