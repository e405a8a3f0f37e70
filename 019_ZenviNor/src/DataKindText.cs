/*
 * Converts color data kinds to and from text held in the resource string table. Encode looks up
 * one resource string per listed kind and throws for any other value. TryParse lowercases the
 * input and uses its FNV-1a hash to pick a case. It confirms the match with a full string
 * comparison before it sets the kind.
 */
using System;

internal sealed class DataKindText : EnumConverterBase<DataKind4>
{
    /// <summary>
    /// Returns the resource string for the kind. The numeric arguments are lookup ids, not the text
    /// itself.
    /// </summary>
    public override string Encode(DataKind4 a)
    {
        switch (a)
        {
            case DataKind4.Unknown:
                return ResourceStrings2.GetString(-923524693);
            case DataKind4.HexTriplet:
                return ResourceStrings2.GetString(-923524742);
            case DataKind4.EnumeratedShade:
                return ResourceStrings2.GetString(-923431702);
            case DataKind4.EnumeratedStatic:
                return ResourceStrings2.GetString(-923524141);
            case DataKind4.EnumeratedSystem:
                return ResourceStrings2.GetString(-923519192);
            case DataKind4.EnumeratedDialog:
                return ResourceStrings2.GetString(-923519175);
            case DataKind4.SystemColor:
                return ResourceStrings2.GetString(-923524699);
            case DataKind4.CurrentColor:
                return ResourceStrings2.GetString(-923347557);
            // Reached by any value not listed above, such as an integer cast to DataKind4, and
            // throws ArgumentException.
            default:
                throw new ArgumentException(ResourceStrings2.GetString(-923334613));
        }
    }

    /// <summary>
    /// The lowering step makes matching case-insensitive, and a null argument throws
    /// NullReferenceException at ToLower. No path returns false: text that matches no kind throws
    /// ArgumentException.
    /// </summary>
    public override bool TryParse(string a, out DataKind4 b)
    {
        string str = a.ToLower();
        // The hash only narrows the choice. If the text has a listed hash but a different
        // spelling, the case breaks out to the throw below.
        switch (Fnv1aHasher2.ComputeFnvHash(str))
        {
            case 1083724742:
                if (str == ResourceStrings2.GetString(-923519175))
                {
                    b = DataKind4.EnumeratedDialog;
                    return true;
                }
                break;
            case 1319594794:
                if (str == ResourceStrings2.GetString(-923347557))
                {
                    b = DataKind4.CurrentColor;
                    return true;
                }
                break;
            case 2802900028:
                if (str == ResourceStrings2.GetString(-923524699))
                {
                    b = DataKind4.SystemColor;
                    return true;
                }
                break;
            case 2885213762:
                if (str == ResourceStrings2.GetString(-923524693))
                {
                    b = DataKind4.Unknown;
                    return true;
                }
                break;
            case 2929335800:
                if (str == ResourceStrings2.GetString(-923519192))
                {
                    b = DataKind4.EnumeratedSystem;
                    return true;
                }
                break;
            case 3380782872:
                if (str == ResourceStrings2.GetString(-923524742))
                {
                    b = DataKind4.HexTriplet;
                    return true;
                }
                break;
            case 3696113941:
                if (str == ResourceStrings2.GetString(-923431702))
                {
                    b = DataKind4.EnumeratedShade;
                    return true;
                }
                break;
            case 4152230356:
                if (str == ResourceStrings2.GetString(-923524141))
                {
                    b = DataKind4.EnumeratedStatic;
                    return true;
                }
                break;
        }
        // Unrecognized text ends here and throws with the same message resource that Encode's
        // default case uses.
        throw new ArgumentException(ResourceStrings2.GetString(-923334613));
    }
}
