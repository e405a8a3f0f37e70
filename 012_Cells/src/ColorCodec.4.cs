/*
 * Converts between several enum types and their text forms, taking every string from StringPool by
 * integer key instead of writing it inline. Most enums have a ToText method that maps a value to a
 * pooled entry and a Parse method that compares input against the same entries, so those pairs
 * round-trip for the values both sides list. Unknown enum values and unrecognised strings raise
 * FormulaException with ErrorKind.InvalidData, except in ValueKindToText, which falls back to a
 * default, and ResolveDirectionText, which returns null. The larger string checks switch on length
 * and then on one character, so each call compares at most one pooled string. IsPlainContent and
 * GetLocaleNames do no text conversion: the first classifies CellData by kind and tag, and the
 * second picks two pooled names from a BuildOptions value.
 */
#region Usings


#endregion

internal sealed partial class ColorCodec
{
    /// <summary>
    /// Maps each ValueKind3 member to a pooled string and never throws. none and any unlisted value
    /// share the entry AlignmentToText returns for Center. enter and nosize reuse the entries
    /// JustificationToText returns for Left and Right, so changing one of those pool entries
    /// changes the output of both methods.
    /// </summary>
    internal static string ValueKindToText(ValueKind3 grid)
    {
        switch (grid)
        {
            case ValueKind3.none:
                return StringPool.Lookup(-187705499);
            case ValueKind3.bars:
                return StringPool.Lookup(-187968683);
            case ValueKind3.enter:
                return StringPool.Lookup(-187705489);
            case ValueKind3.nosize:
                return StringPool.Lookup(-187705481);
            default:
                return StringPool.Lookup(-187705499);
        }
    }

    /// <summary>
    /// Returns true for exactly the 18 pooled strings that ParseFlagKind accepts, branch for
    /// branch. Callers can test a string with it first instead of catching the FormulaException
    /// that ParseFlagKind throws. A null input returns false at once instead of reaching the length
    /// check.
    /// </summary>
    internal static bool IsKnownKeyword(string str)
    {
        if (str == null)
        {
            return false;
        }
        string key = str;
        int length = key.Length;
        // The split at 9 and the switch on length mean a keyword is compared only when the input
        // has exactly the length of the branch it sits in. A keyword added to the pool must go
        // under its own length and distinguishing character, or it will never match.
        if (length <= 9)
        {
            switch (length)
            {
                case 5:
                    if (str == StringPool.Lookup(-187988244))
                    {
                        return true;
                    }
                    break;
                case 6:
                    if (str == StringPool.Lookup(-187973483))
                    {
                        return true;
                    }
                    break;
                case 7:
                    // Two keywords share length 7, so the first character picks the one string to
                    // compare. Any other first character falls through and the method returns
                    // false.
                    switch (str[0])
                    {
                        case 'd':
                            if (str == StringPool.Lookup(-187982176))
                            {
                                return true;
                            }
                            break;
                        case 'i':
                            if (str == StringPool.Lookup(-187988402))
                            {
                                return true;
                            }
                            break;
                    }
                    break;
                case 8:
                    if (str == StringPool.Lookup(-187849958))
                    {
                        return true;
                    }
                    break;
            }
        }
        else
        {
            switch (length)
            {
                case 10:
                {
                    // Four keywords of length 10 are told apart by their first character. An input
                    // whose first character has no case here returns false without any string
                    // comparison.
                    char c = key[0];
                    switch (c)
                    {
                        case 'b':
                            if (str == StringPool.Lookup(-187849973))
                            {
                                return true;
                            }
                            break;
                        case 'c':
                            if (str == StringPool.Lookup(-187985495))
                            {
                                return true;
                            }
                            break;
                        case 'd':
                            break;
                        case 'e':
                            if (str == StringPool.Lookup(-187913196))
                            {
                                return true;
                            }
                            break;
                        default:
                            if (c == 't')
                            {
                                if (str == StringPool.Lookup(-187981923))
                                {
                                    return true;
                                }
                            }
                            break;
                    }
                    break;
                }
                case 12:
                {
                    // The three 12-character keywords differ in their first character ('a', 'c' or
                    // 'u'). Each nested test leads to exactly one full comparison.
                    char c = key[0];
                    if (c != 'a')
                    {
                        if (c != 'c')
                        {
                            if (c == 'u')
                            {
                                if (str == StringPool.Lookup(-187968673))
                                {
                                    return true;
                                }
                            }
                        }
                        else if (str == StringPool.Lookup(-187849940))
                        {
                            return true;
                        }
                    }
                    else if (str == StringPool.Lookup(-187982223))
                    {
                        return true;
                    }
                    break;
                }
                case 14:
                    // The two 14-character keywords are told apart by the character at index 8,
                    // either 'B' or 'E'. Indexing is in range because the length is already known
                    // to be 14.
                    switch (key[8])
                    {
                        case 'B':
                            if (str == StringPool.Lookup(-187968728))
                            {
                                return true;
                            }
                            break;
                        case 'E':
                            if (str == StringPool.Lookup(-187968761))
                            {
                                return true;
                            }
                            break;
                    }
                    break;
                case 15:
                {
                    char c = key[0];
                    // Length 15 has two candidates, picked by a first character of 'd' or 'n'. Any
                    // other first character skips both comparisons.
                    if (c != 'd')
                    {
                        if (c == 'n')
                        {
                            if (str == StringPool.Lookup(-187968536))
                            {
                                return true;
                            }
                        }
                    }
                    else if (str == StringPool.Lookup(-187968750))
                    {
                        return true;
                    }
                    break;
                }
                case 17:
                    // The two 17-character keywords differ at index 11 ('B' or 'E'), which is in
                    // range for this length.
                    switch (key[11])
                    {
                        case 'B':
                            if (str == StringPool.Lookup(-187968570))
                            {
                                return true;
                            }
                            break;
                        case 'E':
                            if (str == StringPool.Lookup(-187968546))
                            {
                                return true;
                            }
                            break;
                    }
                    break;
            }
        }
        // Reached for any length or character with no candidate, and whenever the single candidate
        // compared does not match.
        return false;
    }

    /// <summary>
    /// Uses the same dispatch as IsKnownKeyword but returns the CellKind7 member tied to each
    /// pooled string. FlagKindToText maps each of these 18 members back to the same entry, so
    /// parsing and writing round-trip. For example, a 12-character input starting with 'u' is
    /// compared only against one pooled entry, and a match yields Flag8.
    /// </summary>
    internal static CellKind7 ParseFlagKind(string val)
    {
        if (val != null)
        {
            int length = val.Length;
            if (length <= 9)
            {
                switch (length)
                {
                    case 5:
                        if (val == StringPool.Lookup(-187988244))
                        {
                            return CellKind7.Flag4;
                        }
                        break;
                    case 6:
                        if (val == StringPool.Lookup(-187973483))
                        {
                            return CellKind7.Flag1;
                        }
                        break;
                    case 7:
                        switch (val[0])
                        {
                            case 'd':
                                if (val == StringPool.Lookup(-187982176))
                                {
                                    return CellKind7.Flag65536;
                                }
                                break;
                            case 'i':
                                if (val == StringPool.Lookup(-187988402))
                                {
                                    return CellKind7.Flag131072;
                                }
                                break;
                        }
                        break;
                    case 8:
                        if (val == StringPool.Lookup(-187849958))
                        {
                            return CellKind7.Flag256;
                        }
                        break;
                }
            }
            else
            {
                switch (length)
                {
                    case 10:
                        switch (val[0])
                        {
                            case 'b':
                                if (val == StringPool.Lookup(-187849973))
                                {
                                    return CellKind7.Flag128;
                                }
                                break;
                            case 'c':
                                if (val == StringPool.Lookup(-187985495))
                                {
                                    return CellKind7.Flag32768;
                                }
                                break;
                            case 'e':
                                if (val == StringPool.Lookup(-187913196))
                                {
                                    return CellKind7.Flag2;
                                }
                                break;
                            case 't':
                                if (val == StringPool.Lookup(-187981923))
                                {
                                    return CellKind7.Flag8192;
                                }
                                break;
                        }
                        break;
                    case 12:
                        switch (val[0])
                        {
                            case 'a':
                                if (val == StringPool.Lookup(-187982223))
                                {
                                    return CellKind7.Flag16384;
                                }
                                break;
                            case 'c':
                                if (val == StringPool.Lookup(-187849940))
                                {
                                    return CellKind7.Flag32;
                                }
                                break;
                            case 'u':
                                if (val == StringPool.Lookup(-187968673))
                                {
                                    return CellKind7.Flag8;
                                }
                                break;
                        }
                        break;
                    case 14:
                        // For length 14 the character at index 8 decides: 'B' can only yield
                        // Flag512 and 'E' can only yield Flag2048.
                        switch (val[8])
                        {
                            case 'B':
                                if (val == StringPool.Lookup(-187968728))
                                {
                                    return CellKind7.Flag512;
                                }
                                break;
                            case 'E':
                                if (val == StringPool.Lookup(-187968761))
                                {
                                    return CellKind7.Flag2048;
                                }
                                break;
                        }
                        break;
                    case 15:
                        switch (val[0])
                        {
                            case 'd':
                                if (val == StringPool.Lookup(-187968750))
                                {
                                    return CellKind7.Flag16;
                                }
                                break;
                            case 'n':
                                if (val == StringPool.Lookup(-187968536))
                                {
                                    return CellKind7.Flag64;
                                }
                                break;
                        }
                        break;
                    case 17:
                        switch (val[11])
                        {
                            case 'B':
                                if (val == StringPool.Lookup(-187968570))
                                {
                                    return CellKind7.Flag1024;
                                }
                                break;
                            case 'E':
                                if (val == StringPool.Lookup(-187968546))
                                {
                                    return CellKind7.Flag4096;
                                }
                                break;
                        }
                        break;
                }
            }
        }
        // A null input, an unlisted length or character, or a failed comparison all end here. None
        // of them returns a default value.
        throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187910719));
    }

    /// <summary>
    /// Inverse of ParseFlagKind for the 18 named members. Any CellKind7 value that equals none of
    /// these case labels throws InvalidData instead of producing text.
    /// </summary>
    internal static string FlagKindToText(CellKind7 attr)
    {
        switch (attr)
        {
            case CellKind7.Flag1:
                return StringPool.Lookup(-187973483);
            case CellKind7.Flag2:
                return StringPool.Lookup(-187913196);
            case CellKind7.Flag4:
                return StringPool.Lookup(-187988244);
            case CellKind7.Flag8:
                return StringPool.Lookup(-187968673);
            case CellKind7.Flag16:
                return StringPool.Lookup(-187968750);
            case CellKind7.Flag32:
                return StringPool.Lookup(-187849940);
            case CellKind7.Flag64:
                return StringPool.Lookup(-187968536);
            case CellKind7.Flag128:
                return StringPool.Lookup(-187849973);
            case CellKind7.Flag256:
                return StringPool.Lookup(-187849958);
            case CellKind7.Flag512:
                return StringPool.Lookup(-187968728);
            case CellKind7.Flag1024:
                return StringPool.Lookup(-187968570);
            case CellKind7.Flag2048:
                return StringPool.Lookup(-187968761);
            case CellKind7.Flag4096:
                return StringPool.Lookup(-187968546);
            case CellKind7.Flag8192:
                return StringPool.Lookup(-187981923);
            case CellKind7.Flag16384:
                return StringPool.Lookup(-187982223);
            case CellKind7.Flag32768:
                return StringPool.Lookup(-187985495);
            case CellKind7.Flag65536:
                return StringPool.Lookup(-187982176);
            case CellKind7.Flag131072:
                return StringPool.Lookup(-187988402);
        }
        throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187910732));
    }

    /// <summary>
    /// Classifies CellData by the ShapeKind4 from GetKind. Nine kinds count as plain outright.
    /// Kind20 counts as plain unless it is a special connector whose tag is an AutoFilter,
    /// DataValidation or SheetGraphic. Every other kind is not plain.
    /// </summary>
    internal static bool IsPlainContent(CellData data)
    {
        switch (data.GetKind())
        {
            case ShapeKind4.Kind7:
            case ShapeKind4.Kind11:
            case ShapeKind4.Kind12:
            case ShapeKind4.Kind14:
            case ShapeKind4.Kind15:
            case ShapeKind4.Kind16:
            case ShapeKind4.Kind17:
            case ShapeKind4.Kind18:
            case ShapeKind4.Kind19:
                return true;
            case ShapeKind4.Kind20:
                if (data.IsSpecialConnector())
                {
                    // The double cast through object assumes any CellData that is a special
                    // connector is also a DocumentNode. If it is not, the cast throws
                    // InvalidCastException instead of returning a result.
                    DocumentNode node = (DocumentNode)(object)data;
                    object tag = node.GetTag();
                    // A null tag fails all three type tests, so a special connector without a tag
                    // still counts as plain.
                    if (tag is AutoFilter || tag is DataValidation || tag is SheetGraphic)
                    {
                        return false;
                    }
                }
                // A Kind20 that is not a special connector, or whose tag is of any other type,
                // counts as plain.
                return true;
            default:
                return false;
        }
    }

    /// <summary>
    /// Gives text for five Alignment8 members. Left, Right, ThaiDistributed and JustifiedLow are
    /// accepted by JustificationToText but throw here, with the same error text that
    /// JustificationToText uses.
    /// </summary>
    internal static string AlignmentToText(Alignment8 val)
    {
        switch (val)
        {
            case Alignment8.Top:
                return StringPool.Lookup(-187720377);
            case Alignment8.Center:
                return StringPool.Lookup(-187705499);
            case Alignment8.Bottom:
                return StringPool.Lookup(-187720321);
            case Alignment8.Distributed:
                return StringPool.Lookup(-187705473);
            case Alignment8.Justify:
                return StringPool.Lookup(-187705536);
        }
        throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187926907));
    }

    /// <summary>
    /// Inverse of AlignmentToText, comparing against the same five pooled entries in a fixed order
    /// where the first match wins. String equality treats null as unequal, so a null input falls
    /// through to the exception.
    /// </summary>
    internal static Alignment8 ParseAlignment(string val)
    {
        if (val == StringPool.Lookup(-187720321))
        {
            return Alignment8.Bottom;
        }
        if (val == StringPool.Lookup(-187705499))
        {
            return Alignment8.Center;
        }
        if (val == StringPool.Lookup(-187705473))
        {
            return Alignment8.Distributed;
        }
        if (val == StringPool.Lookup(-187705536))
        {
            return Alignment8.Justify;
        }
        if (val == StringPool.Lookup(-187720377))
        {
            return Alignment8.Top;
        }
        throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187968586));
    }

    /// <summary>
    /// Gives text for seven Alignment8 members. Center, Distributed and Justify share their pooled
    /// entries with AlignmentToText. Top and Bottom have no case here and throw.
    /// </summary>
    internal static string JustificationToText(Alignment8 val)
    {
        switch (val)
        {
            case Alignment8.Left:
                return StringPool.Lookup(-187705489);
            case Alignment8.Center:
                return StringPool.Lookup(-187705499);
            case Alignment8.Right:
                return StringPool.Lookup(-187705481);
            case Alignment8.Distributed:
                return StringPool.Lookup(-187705473);
            case Alignment8.Justify:
                return StringPool.Lookup(-187705536);
            case Alignment8.ThaiDistributed:
                return StringPool.Lookup(-187968615);
            case Alignment8.JustifiedLow:
                return StringPool.Lookup(-187705515);
        }
        throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187926907));
    }

    /// <summary>
    /// Dispatches on length before comparing. Left and Right are recognised from the single
    /// characters 'l' and 'r' with no pool lookup. The remaining members need a full match against
    /// a pooled entry. For example, "r" returns Right, while null, an empty string or any
    /// two-character string throws.
    /// </summary>
    internal static Alignment8 ParseJustification(string val)
    {
        if (val != null)
        {
            int length = val.Length;
            switch (length)
            {
                case 1:
                    switch (val[0])
                    {
                        case 'l':
                            return Alignment8.Left;
                        case 'r':
                            return Alignment8.Right;
                    }
                    break;
                case 3:
                    if (val == StringPool.Lookup(-187705499))
                    {
                        return Alignment8.Center;
                    }
                    break;
                case 4:
                    // Two four-character entries are told apart by a first character of 'd' or
                    // 'j'. Each then needs a full comparison.
                    switch (val[0])
                    {
                        case 'd':
                            if (val == StringPool.Lookup(-187705473))
                            {
                                return Alignment8.Distributed;
                            }
                            break;
                        case 'j':
                            if (val == StringPool.Lookup(-187705536))
                            {
                                return Alignment8.Justify;
                            }
                            break;
                    }
                    break;
                case 7:
                    if (val == StringPool.Lookup(-187705515))
                    {
                        return Alignment8.JustifiedLow;
                    }
                    break;
                case 8:
                    if (val == StringPool.Lookup(-187968615))
                    {
                        return Alignment8.ThaiDistributed;
                    }
                    break;
            }
        }
        throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187968914));
    }

    /// <summary>
    /// Picks text for a BorderType2 by testing the option groups in order: A, then B or C, then D,
    /// E or F. The first group that matches decides, even when a later group would also match.
    /// Within a group, positions that group does not list return null instead of throwing, so
    /// callers must handle null.
    /// </summary>
    internal static string ResolveDirectionText(BorderType2 position, BuildOptions options)
    {
        if (CheckHelper.IsGroupA(options))
        {
            // Group A maps InsideEnd, OutsideEnd, Center and BestFit. InsideBase returns null here
            // even though groups B and C map it.
            switch (position)
            {
                case BorderType2.InsideEnd:
                    return StringPool.Lookup(-187968942);
                case BorderType2.OutsideEnd:
                    return StringPool.Lookup(-187968986);
                case BorderType2.Center:
                    return StringPool.Lookup(-187705499);
                case BorderType2.BestFit:
                    return StringPool.Lookup(-187982666);
                default:
                    return null;
            }
        }
        if (CheckHelper.IsGroupB(options) || CheckHelper.IsGroupC(options))
        {
            // Groups B and C map InsideBase in place of BestFit. BestFit returns null for these
            // options.
            switch (position)
            {
                case BorderType2.InsideBase:
                    return StringPool.Lookup(-187968971);
                case BorderType2.InsideEnd:
                    return StringPool.Lookup(-187968942);
                case BorderType2.OutsideEnd:
                    return StringPool.Lookup(-187968986);
                case BorderType2.Center:
                    return StringPool.Lookup(-187705499);
                default:
                    return null;
            }
        }
        if (CheckHelper.IsGroupD(options) || CheckHelper.IsGroupE(options) || CheckHelper.IsGroupF(options))
        {
            // Groups D, E and F map the four edges and Center, reusing the pooled entries that
            // AlignmentToText and JustificationToText return for Top, Bottom, Left and Right.
            switch (position)
            {
                case BorderType2.Top:
                    return StringPool.Lookup(-187720377);
                case BorderType2.Bottom:
                    return StringPool.Lookup(-187720321);
                case BorderType2.Center:
                    return StringPool.Lookup(-187705499);
                case BorderType2.Left:
                    return StringPool.Lookup(-187705489);
                case BorderType2.Right:
                    return StringPool.Lookup(-187705481);
                default:
                    return null;
            }
        }
        if (!CheckHelper.IsGroupG(options) && !CheckHelper.IsGroupH(options) && !CheckHelper.IsGroupI(options))
        {
            CheckHelper.IsGroupJ(options);
        }
        // Any options value outside groups A through F ends here with null, whatever the position.
        return null;
    }

    /// <summary>
    /// Dispatches on length first. The single letters b, l, r and t map to the four edges without a
    /// pool lookup. Center, InsideEnd, InsideBase, OutsideEnd and BestFit must match the same
    /// pooled keys that ResolveDirectionText writes for them.
    /// </summary>
    internal static BorderType2 ParseDirection(string val)
    {
        if (val != null)
        {
            int length = val.Length;
            switch (length)
            {
                case 1:
                    switch (val[0])
                    {
                        case 'b':
                            return BorderType2.Bottom;
                        case 'l':
                            return BorderType2.Left;
                        case 'r':
                            return BorderType2.Right;
                        case 't':
                            return BorderType2.Top;
                    }
                    break;
                case 3:
                    if (val == StringPool.Lookup(-187705499))
                    {
                        return BorderType2.Center;
                    }
                    break;
                case 5:
                    if (val == StringPool.Lookup(-187968942))
                    {
                        return BorderType2.InsideEnd;
                    }
                    break;
                case 6:
                    // The two six-character entries are told apart by a first character of 'i' or
                    // 'o', giving InsideBase or OutsideEnd.
                    switch (val[0])
                    {
                        case 'i':
                            if (val == StringPool.Lookup(-187968971))
                            {
                                return BorderType2.InsideBase;
                            }
                            break;
                        case 'o':
                            if (val == StringPool.Lookup(-187968986))
                            {
                                return BorderType2.OutsideEnd;
                            }
                            break;
                    }
                    break;
                case 7:
                    if (val == StringPool.Lookup(-187982666))
                    {
                        return BorderType2.BestFit;
                    }
                    break;
            }
        }
        // Null, unknown lengths and failed comparisons all throw InvalidData with the message for
        // this parser.
        throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187968968));
    }

    /// <summary>
    /// Gives text for three LineStyle members. Any other value throws. ParseLineStyle reads back
    /// the same three pooled entries.
    /// </summary>
    internal static string LineStyleToText(LineStyle val)
    {
        switch (val)
        {
            case LineStyle.decColumms:
                return StringPool.Lookup(-187968794);
            case LineStyle.decrows:
                return StringPool.Lookup(-187968779);
            case LineStyle.decNone:
                return StringPool.Lookup(-187968775);
        }
        throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187968830));
    }

    /// <summary>
    /// Inverse of LineStyleToText. The chain of equality tests means a null input or an unknown
    /// string reaches the exception.
    /// </summary>
    internal static LineStyle ParseLineStyle(string val)
    {
        if (val == StringPool.Lookup(-187968794))
        {
            return LineStyle.decColumms;
        }
        if (val == StringPool.Lookup(-187968779))
        {
            return LineStyle.decrows;
        }
        if (val == StringPool.Lookup(-187968775))
        {
            return LineStyle.decNone;
        }
        throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187968857));
    }

    /// <summary>
    /// Gives text for six FieldKind2 members. Any other value throws. ParseFieldKind compares
    /// against the same six pooled keys.
    /// </summary>
    internal static string FieldKindToText(FieldKind2 d)
    {
        switch (d)
        {
            case FieldKind2.decPlaceholders:
                return StringPool.Lookup(-187858591);
            case FieldKind2.decAll:
                return StringPool.Lookup(-188004984);
            case FieldKind2.decMarks:
                return StringPool.Lookup(-187968895);
            case FieldKind2.decOverflows:
                return StringPool.Lookup(-187968885);
            case FieldKind2.decText:
                return StringPool.Lookup(-187968869);
            case FieldKind2.decPromptsOnly:
                return StringPool.Lookup(-187968148);
        }
        throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187968144));
    }

    /// <summary>
    /// Tests the six entries in the same order as FieldKindToText and returns on the first match.
    /// Unmatched or null input throws InvalidData.
    /// </summary>
    internal static FieldKind2 ParseFieldKind(string val)
    {
        if (val == StringPool.Lookup(-187858591))
        {
            return FieldKind2.decPlaceholders;
        }
        if (val == StringPool.Lookup(-188004984))
        {
            return FieldKind2.decAll;
        }
        if (val == StringPool.Lookup(-187968895))
        {
            return FieldKind2.decMarks;
        }
        if (val == StringPool.Lookup(-187968885))
        {
            return FieldKind2.decOverflows;
        }
        if (val == StringPool.Lookup(-187968869))
        {
            return FieldKind2.decText;
        }
        if (val == StringPool.Lookup(-187968148))
        {
            return FieldKind2.decPromptsOnly;
        }
        throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187968176));
    }

    /// <summary>
    /// Only Value0, Value1 and Value3 have text. Any other ImageKind value throws, and
    /// ParseImageKind can only ever produce these three.
    /// </summary>
    internal static string ImageKindToText(ImageKind val)
    {
        switch (val)
        {
            case ImageKind.Value0:
                return StringPool.Lookup(-187956569);
            case ImageKind.Value1:
                return StringPool.Lookup(-187962400);
            case ImageKind.Value3:
                return StringPool.Lookup(-187927265);
        }
        throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187968199));
    }

    /// <summary>
    /// Inverse of ImageKindToText over the same three pooled entries. The first match wins.
    /// </summary>
    internal static ImageKind ParseImageKind(string val)
    {
        if (val == StringPool.Lookup(-187956569))
        {
            return ImageKind.Value0;
        }
        if (val == StringPool.Lookup(-187962400))
        {
            return ImageKind.Value1;
        }
        if (val == StringPool.Lookup(-187927265))
        {
            return ImageKind.Value3;
        }
        throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187968025));
    }

    /// <summary>
    /// Gives text for five CaseKind members, listing Value0 last. ParseCaseKind uses the same keys,
    /// so all five round-trip.
    /// </summary>
    internal static string CaseKindToText(CaseKind kind)
    {
        switch (kind)
        {
            case CaseKind.Value1:
                return StringPool.Lookup(-187968054);
            case CaseKind.Value2:
                return StringPool.Lookup(-187950318);
            case CaseKind.Value3:
                return StringPool.Lookup(-187982241);
            case CaseKind.Value4:
                return StringPool.Lookup(-187968037);
            case CaseKind.Value0:
                return StringPool.Lookup(-187968082);
        }
        throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187968077));
    }

    /// <summary>
    /// Compares in the order Value1, Value2, Value3, Value4, Value0 and returns on the first match.
    /// Anything else, including null, throws.
    /// </summary>
    internal static CaseKind ParseCaseKind(string val)
    {
        if (val == StringPool.Lookup(-187968054))
        {
            return CaseKind.Value1;
        }
        if (val == StringPool.Lookup(-187950318))
        {
            return CaseKind.Value2;
        }
        if (val == StringPool.Lookup(-187982241))
        {
            return CaseKind.Value3;
        }
        if (val == StringPool.Lookup(-187968037))
        {
            return CaseKind.Value4;
        }
        if (val == StringPool.Lookup(-187968082))
        {
            return CaseKind.Value0;
        }
        throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187968112));
    }

    /// <summary>
    /// Sets both out parameters from a BuildOptions value. The primary name is always one of two
    /// pooled entries. The secondary name comes from four entries, one of which is used only by the
    /// first group. The remaining groups pair each of the two primary entries with each of three
    /// secondary entries. For example, Option24 and Option18 share a secondary entry but get
    /// different primary entries.
    /// </summary>
    internal static void GetLocaleNames(BuildOptions options, out string primary, out string secondary)
    {
        switch (options)
        {
            case BuildOptions.Option17:
            case BuildOptions.Option27:
            case BuildOptions.Option34:
            case BuildOptions.Option56:
                primary = StringPool.Lookup(-187886708);
                secondary = StringPool.Lookup(-187871142);
                return;
            case BuildOptions.Option6:
            case BuildOptions.Option9:
            case BuildOptions.Option24:
            case BuildOptions.Option31:
            case BuildOptions.Option53:
                primary = StringPool.Lookup(-187710759);
                secondary = StringPool.Lookup(-187963195);
                return;
            case BuildOptions.Option14:
            case BuildOptions.Option18:
            case BuildOptions.Option21:
            case BuildOptions.Option28:
            case BuildOptions.Option50:
                primary = StringPool.Lookup(-187886708);
                secondary = StringPool.Lookup(-187963195);
                return;
            case BuildOptions.Option8:
            case BuildOptions.Option11:
            case BuildOptions.Option26:
            case BuildOptions.Option33:
            case BuildOptions.Option55:
                primary = StringPool.Lookup(-187710759);
                secondary = StringPool.Lookup(-187917496);
                return;
            case BuildOptions.Option16:
            case BuildOptions.Option20:
            case BuildOptions.Option23:
            case BuildOptions.Option30:
            case BuildOptions.Option52:
                primary = StringPool.Lookup(-187886708);
                secondary = StringPool.Lookup(-187917496);
                return;
            case BuildOptions.Option7:
            case BuildOptions.Option10:
            case BuildOptions.Option25:
            case BuildOptions.Option32:
            case BuildOptions.Option54:
                primary = StringPool.Lookup(-187710759);
                secondary = StringPool.Lookup(-187952551);
                return;
            case BuildOptions.Option15:
            case BuildOptions.Option19:
            case BuildOptions.Option22:
            case BuildOptions.Option29:
            case BuildOptions.Option51:
                primary = StringPool.Lookup(-187886708);
                secondary = StringPool.Lookup(-187952551);
                return;
            default:
                // Options not listed in any case throw, so a caller that returns normally always
                // has both names assigned.
                throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187968386));
        }
    }
}
