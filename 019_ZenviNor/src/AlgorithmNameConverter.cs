/*
 * Converts between AlgorithmKind values 1 to 10 and their names, which come from ResourceStrings2
 * by numeric key. Encode and TryParse use the same key for each kind. So a name produced by Encode
 * maps back to the same kind when the lowercased input equals the stored text. Value 0 has no name
 * and is what TryParse reports on failure.
 */
using System;

internal sealed class AlgorithmNameConverter : EnumConverterBase<AlgorithmKind>
{
    /// <summary>
    /// Any value outside 1 to 10, including 0, falls to the default case and throws
    /// ArgumentException instead of returning text.
    /// </summary>
    public override string Encode(AlgorithmKind value)
    {
        switch (value)
        {
            case (AlgorithmKind)1:
                return ResourceStrings2.GetString(-923523906);
            case (AlgorithmKind)2:
                return ResourceStrings2.GetString(-923517159);
            case (AlgorithmKind)3:
                return ResourceStrings2.GetString(-923520789);
            case (AlgorithmKind)4:
                return ResourceStrings2.GetString(-923520772);
            case (AlgorithmKind)5:
                return ResourceStrings2.GetString(-923520819);
            case (AlgorithmKind)6:
                return ResourceStrings2.GetString(-923520815);
            case (AlgorithmKind)7:
                return ResourceStrings2.GetString(-923302816);
            case (AlgorithmKind)8:
                return ResourceStrings2.GetString(-923520864);
            case (AlgorithmKind)9:
                return ResourceStrings2.GetString(-923520845);
            case (AlgorithmKind)10:
                return ResourceStrings2.GetString(-923520839);
            default:
                throw new ArgumentException(ResourceStrings2.GetString(-923334613));
        }
    }

    public override bool TryParse(string value, out AlgorithmKind kind)
    {
        // The input is lowercased with the current culture and then compared with ==, so a test
        // passes only when the stored name equals that lowercased form; a null value throws here
        // before any test runs.
        string text = value.ToLower();
        if (text == ResourceStrings2.GetString(-923523906))
        {
            kind = (AlgorithmKind)1;
            return true;
        }
        if (text == ResourceStrings2.GetString(-923517159))
        {
            kind = (AlgorithmKind)2;
            return true;
        }
        if (text == ResourceStrings2.GetString(-923520789))
        {
            kind = (AlgorithmKind)3;
            return true;
        }
        if (text == ResourceStrings2.GetString(-923520772))
        {
            kind = (AlgorithmKind)4;
            return true;
        }
        if (text == ResourceStrings2.GetString(-923520819))
        {
            kind = (AlgorithmKind)5;
            return true;
        }
        if (text == ResourceStrings2.GetString(-923520815))
        {
            kind = (AlgorithmKind)6;
            return true;
        }
        if (text == ResourceStrings2.GetString(-923302816))
        {
            kind = (AlgorithmKind)7;
            return true;
        }
        if (text == ResourceStrings2.GetString(-923520864))
        {
            kind = (AlgorithmKind)8;
            return true;
        }
        if (text == ResourceStrings2.GetString(-923520845))
        {
            kind = (AlgorithmKind)9;
            return true;
        }
        if (text == ResourceStrings2.GetString(-923520839))
        {
            kind = (AlgorithmKind)10;
            return true;
        }
        // No name matched, so the out value is set to kind 0 and false is returned.
        kind = (AlgorithmKind)0;
        return false;
    }
}
