/*
 * Converts enum values of several formatting-related types (FormatCode2, ColorPalette2,
 * BorderStyle6, TextDirection2, CompareMode, FunctionKind) to text looked up from StringPool, and
 * parses that text back into the same enum values. Each Get…Text method and its matching Parse
 * method use the same pool keys for the same value, so a value written by one is read back by the
 * other. On unknown text, some parsers return a fixed default and others throw FormulaException
 * with ErrorKind.InvalidData. Two helpers return the icon count for an icon set, and read the run
 * of digits at the end of a string. All members are static and share no state.
 */
using System.Text;

internal sealed partial class ColorCodec {
    /// <summary>
    /// Maps a FormatCode2 to its pooled text with one case per listed code, using the same keys
    /// ParseRuleKind checks. The default branch uses the same key as code 3, so any unlisted code
    /// is written out as the text of 3 and is read back by ParseRuleKind as 3, not as the original
    /// value.
    /// </summary>
    internal static string GetRuleKindText(FormatCode2 a) {
        switch (a) {
        default:
            return StringPool.Lookup(-188077821);
        case (FormatCode2)26:
            return StringPool.Lookup(-187967933);
        case (FormatCode2)29:
            return StringPool.Lookup(-187967918);
        case (FormatCode2)27:
            return StringPool.Lookup(-187967965);
        case (FormatCode2)28:
            return StringPool.Lookup(-187967950);
        case (FormatCode2)34:
            return StringPool.Lookup(-187967997);
        case (FormatCode2)38:
            return StringPool.Lookup(-187967981);
        case (FormatCode2)16:
            return StringPool.Lookup(-187967769);
        case (FormatCode2)25:
            return StringPool.Lookup(-187967756);
        case (FormatCode2)17:
            return StringPool.Lookup(-187967749);
        case (FormatCode2)24:
            return StringPool.Lookup(-187967800);
        case (FormatCode2)40:
            return StringPool.Lookup(-187967777);
        case (FormatCode2)39:
            return StringPool.Lookup(-187967827);
        case (FormatCode2)35:
            return StringPool.Lookup(-187967821);
        case (FormatCode2)47:
            return StringPool.Lookup(-187967869);
        case (FormatCode2)31:
            return StringPool.Lookup(-187967855);
        case (FormatCode2)45:
            return StringPool.Lookup(-188077728);
        case (FormatCode2)14:
            return StringPool.Lookup(-188077705);
        case (FormatCode2)21:
            return StringPool.Lookup(-188077756);
        case (FormatCode2)15:
            return StringPool.Lookup(-188077749);
        case (FormatCode2)20:
            return StringPool.Lookup(-188077736);
        case (FormatCode2)23:
            return StringPool.Lookup(-188077777);
        case (FormatCode2)22:
            return StringPool.Lookup(-188077763);
        case (FormatCode2)3:
            return StringPool.Lookup(-188077821);
        case (FormatCode2)4:
            return StringPool.Lookup(-188077801);
        case (FormatCode2)13:
            return StringPool.Lookup(-188016542);
        case (FormatCode2)5:
            return StringPool.Lookup(-188077797);
        case (FormatCode2)6:
            return StringPool.Lookup(-188077585);
        case (FormatCode2)2:
            return StringPool.Lookup(-188077581);
        case (FormatCode2)7:
            return StringPool.Lookup(-188016522);
        case (FormatCode2)8:
            return StringPool.Lookup(-188077628);
        case (FormatCode2)9:
            return StringPool.Lookup(-188077624);
        case (FormatCode2)10:
            return StringPool.Lookup(-188016518);
        case (FormatCode2)11:
            return StringPool.Lookup(-188077604);
        case (FormatCode2)12:
            return StringPool.Lookup(-188077664);
        case (FormatCode2)37:
            return StringPool.Lookup(-188077644);
        case (FormatCode2)41:
            return StringPool.Lookup(-188077640);
        case (FormatCode2)46:
            return StringPool.Lookup(-188077682);
        case (FormatCode2)30:
            return StringPool.Lookup(-188077668);
        case (FormatCode2)44:
            return StringPool.Lookup(-188077969);
        case (FormatCode2)49:
            return StringPool.Lookup(-188077966);
        case (FormatCode2)43:
            return StringPool.Lookup(-188078014);
        case (FormatCode2)42:
            return StringPool.Lookup(-188077999);
        case (FormatCode2)33:
            return StringPool.Lookup(-188078041);
        case (FormatCode2)18:
            return StringPool.Lookup(-188078040);
        case (FormatCode2)19:
            return StringPool.Lookup(-188078023);
        case (FormatCode2)36:
            return StringPool.Lookup(-188078066);
        case (FormatCode2)32:
            return StringPool.Lookup(-188078062);
        case (FormatCode2)48:
            return StringPool.Lookup(-188077855);
        }
    }
    /// <summary>
    /// Compares the input with each pooled text in turn, in the same order as GetRuleKindText, and
    /// returns the code for the first match. Comparison is the string == operator, which is ordinal
    /// and case-sensitive, so text that differs only in case does not match. This parser never
    /// throws.
    /// </summary>
    internal static FormatCode2 ParseRuleKind(string a) {
        if (StringPool.Lookup(-187967933) == a) {
            return (FormatCode2)26;
        }
        if (StringPool.Lookup(-187967918) == a) {
            return (FormatCode2)29;
        }
        if (StringPool.Lookup(-187967965) == a) {
            return (FormatCode2)27;
        }
        if (StringPool.Lookup(-187967950) == a) {
            return (FormatCode2)28;
        }
        if (StringPool.Lookup(-187967997) == a) {
            return (FormatCode2)34;
        }
        if (StringPool.Lookup(-187967981) == a) {
            return (FormatCode2)38;
        }
        if (StringPool.Lookup(-187967769) == a) {
            return (FormatCode2)16;
        }
        if (StringPool.Lookup(-187967756) == a) {
            return (FormatCode2)25;
        }
        if (StringPool.Lookup(-187967749) == a) {
            return (FormatCode2)17;
        }
        if (StringPool.Lookup(-187967800) == a) {
            return (FormatCode2)24;
        }
        if (StringPool.Lookup(-187967777) == a) {
            return (FormatCode2)40;
        }
        if (StringPool.Lookup(-187967827) == a) {
            return (FormatCode2)39;
        }
        if (StringPool.Lookup(-187967821) == a) {
            return (FormatCode2)35;
        }
        if (StringPool.Lookup(-187967869) == a) {
            return (FormatCode2)47;
        }
        if (StringPool.Lookup(-187967855) == a) {
            return (FormatCode2)31;
        }
        if (StringPool.Lookup(-188077728) == a) {
            return (FormatCode2)45;
        }
        if (StringPool.Lookup(-188077705) == a) {
            return (FormatCode2)14;
        }
        if (StringPool.Lookup(-188077756) == a) {
            return (FormatCode2)21;
        }
        if (StringPool.Lookup(-188077749) == a) {
            return (FormatCode2)15;
        }
        if (StringPool.Lookup(-188077736) == a) {
            return (FormatCode2)20;
        }
        if (StringPool.Lookup(-188077777) == a) {
            return (FormatCode2)23;
        }
        if (StringPool.Lookup(-188077763) == a) {
            return (FormatCode2)22;
        }
        // This key is also the one GetRuleKindText writes for unlisted codes, so those texts come
        // back here as 3.
        if (StringPool.Lookup(-188077821) == a) {
            return (FormatCode2)3;
        }
        if (StringPool.Lookup(-188077801) == a) {
            return (FormatCode2)4;
        }
        if (StringPool.Lookup(-188016542) == a) {
            return (FormatCode2)13;
        }
        if (StringPool.Lookup(-188077797) == a) {
            return (FormatCode2)5;
        }
        if (StringPool.Lookup(-188077585) == a) {
            return (FormatCode2)6;
        }
        if (StringPool.Lookup(-188077581) == a) {
            return (FormatCode2)2;
        }
        if (StringPool.Lookup(-188016522) == a) {
            return (FormatCode2)7;
        }
        if (StringPool.Lookup(-188077628) == a) {
            return (FormatCode2)8;
        }
        if (StringPool.Lookup(-188077624) == a) {
            return (FormatCode2)9;
        }
        if (StringPool.Lookup(-188016518) == a) {
            return (FormatCode2)10;
        }
        if (StringPool.Lookup(-188077604) == a) {
            return (FormatCode2)11;
        }
        if (StringPool.Lookup(-188077664) == a) {
            return (FormatCode2)12;
        }
        if (StringPool.Lookup(-188077644) == a) {
            return (FormatCode2)37;
        }
        if (StringPool.Lookup(-188077640) == a) {
            return (FormatCode2)41;
        }
        if (StringPool.Lookup(-188077682) == a) {
            return (FormatCode2)46;
        }
        if (StringPool.Lookup(-188077668) == a) {
            return (FormatCode2)30;
        }
        if (StringPool.Lookup(-188077969) == a) {
            return (FormatCode2)44;
        }
        if (StringPool.Lookup(-188077966) == a) {
            return (FormatCode2)49;
        }
        if (StringPool.Lookup(-188078014) == a) {
            return (FormatCode2)43;
        }
        if (StringPool.Lookup(-188077999) == a) {
            return (FormatCode2)42;
        }
        if (StringPool.Lookup(-188078041) == a) {
            return (FormatCode2)33;
        }
        if (StringPool.Lookup(-188078040) == a) {
            return (FormatCode2)18;
        }
        if (StringPool.Lookup(-188078023) == a) {
            return (FormatCode2)19;
        }
        if (StringPool.Lookup(-188078066) == a) {
            return (FormatCode2)36;
        }
        if (StringPool.Lookup(-188078062) == a) {
            return (FormatCode2)32;
        }
        if (StringPool.Lookup(-188077855) == a) {
            return (FormatCode2)48;
        }
        // Unmatched text falls back to 3, which is also the value GetRuleKindText's default branch
        // stands for.
        return (FormatCode2)3;
    }
    /// <summary>
    /// Returns the pooled name for each built-in icon set, using the same keys ParseIconSetKind
    /// matches. CustomSet and any unlisted value return null, so callers must handle a null name.
    /// </summary>
    internal static string GetIconSetName(ColorPalette2 a) {
        switch (a) {
        default:
            return null;
        case ColorPalette2.Arrows3:
            return StringPool.Lookup(-188077834);
        case ColorPalette2.Arrows4:
            return StringPool.Lookup(-188077884);
        case ColorPalette2.Arrows5:
            return StringPool.Lookup(-188077878);
        case ColorPalette2.ArrowsGray3:
            return StringPool.Lookup(-188077864);
        case ColorPalette2.ArrowsGray4:
            return StringPool.Lookup(-188077910);
        case ColorPalette2.ArrowsGray5:
            return StringPool.Lookup(-188077948);
        case ColorPalette2.Flags3:
            return StringPool.Lookup(-188077930);
        case ColorPalette2.Quarters5:
            return StringPool.Lookup(-188077211);
        case ColorPalette2.Rating4:
            return StringPool.Lookup(-188077195);
        case ColorPalette2.Rating5:
            return StringPool.Lookup(-188077189);
        case ColorPalette2.RedToBlack4:
            return StringPool.Lookup(-188077239);
        case ColorPalette2.Signs3:
            return StringPool.Lookup(-188077221);
        case ColorPalette2.Symbols3:
            return StringPool.Lookup(-188077266);
        case ColorPalette2.Symbols32:
            return StringPool.Lookup(-188077249);
        case ColorPalette2.TrafficLights31:
            return StringPool.Lookup(-188077297);
        case ColorPalette2.TrafficLights32:
            return StringPool.Lookup(-188077083);
        case ColorPalette2.TrafficLights4:
            return StringPool.Lookup(-188077069);
        case ColorPalette2.Stars3:
            return StringPool.Lookup(-188077106);
        case ColorPalette2.Boxes5:
            return StringPool.Lookup(-188077091);
        case ColorPalette2.Triangles3:
            return StringPool.Lookup(-188077152);
        // None has its own text here, unlike CustomSet, so None can be written and parsed back
        // while CustomSet cannot.
        case ColorPalette2.None:
            return StringPool.Lookup(-188077133);
        case ColorPalette2.Smilies3:
            return StringPool.Lookup(-188077183);
        case ColorPalette2.ColorSmilies3:
            return StringPool.Lookup(-188077162);
        case ColorPalette2.CustomSet:
            return null;
        }
    }
    /// <summary>
    /// Finds the icon set in two steps: it switches on the input's length, then usually on one
    /// character, to narrow the choice to one or two candidates, and only then does a full ordinal
    /// equality check. A pooled text can only match if its length and the probed character agree
    /// with the branch its comparison sits in, so a new entry must be placed under the right length
    /// and character. A null input or any unmatched text reaches the throw at the end.
    /// </summary>
    internal static ColorPalette2 ParseIconSetKind(string a) {
        if (a != null) {
            switch (a.Length) {
            case 12:
                break;
            default:
                break;
            case 7:
                // Index 0 is always valid here because the length is known to be 7. Where two
                // candidates share a first character, both are compared in turn.
                switch (a[0]) {
                case '3':
                    if (StringPool.Lookup(-188077834) == a) {
                        return ColorPalette2.Arrows3;
                    }
                    break;
                case '4':
                    if (StringPool.Lookup(-188077884) == a) {
                        return ColorPalette2.Arrows4;
                    }
                    if (StringPool.Lookup(-188077195) == a) {
                        return ColorPalette2.Rating4;
                    }
                    break;
                case '5':
                    if (StringPool.Lookup(-188077878) == a) {
                        return ColorPalette2.Arrows5;
                    }
                    if (StringPool.Lookup(-188077189) == a) {
                        return ColorPalette2.Rating5;
                    }
                    break;
                case 'N':
                    if (StringPool.Lookup(-188077133) == a) {
                        return ColorPalette2.None;
                    }
                    break;
                }
                break;
            case 11:
                // The same first-character split is used for 11-character texts. Two candidates
                // share one branch and are tried in order.
                switch (a[0]) {
                case '3':
                    if (StringPool.Lookup(-188077864) == a) {
                        return ColorPalette2.ArrowsGray3;
                    }
                    break;
                case '4':
                    if (StringPool.Lookup(-188077910) == a) {
                        return ColorPalette2.ArrowsGray4;
                    }
                    if (StringPool.Lookup(-188077239) == a) {
                        return ColorPalette2.RedToBlack4;
                    }
                    break;
                case '5':
                    if (StringPool.Lookup(-188077948) == a) {
                        return ColorPalette2.ArrowsGray5;
                    }
                    break;
                }
                break;
            case 6:
                // For six-character texts the character at index 2 tells the four candidates
                // apart.
                switch (a[2]) {
                case 'i':
                    if (StringPool.Lookup(-188077221) == a) {
                        return ColorPalette2.Signs3;
                    }
                    break;
                case 'l':
                    if (StringPool.Lookup(-188077930) == a) {
                        return ColorPalette2.Flags3;
                    }
                    break;
                case 'o':
                    if (StringPool.Lookup(-188077091) == a) {
                        return ColorPalette2.Boxes5;
                    }
                    break;
                case 't':
                    if (StringPool.Lookup(-188077106) == a) {
                        return ColorPalette2.Stars3;
                    }
                    break;
                }
                break;
            case 9:
                switch (a[0]) {
                case '3':
                    if (StringPool.Lookup(-188077249) == a) {
                        return ColorPalette2.Symbols32;
                    }
                    break;
                case '5':
                    if (StringPool.Lookup(-188077211) == a) {
                        return ColorPalette2.Quarters5;
                    }
                    break;
                }
                break;
            case 8:
                // For eight-character texts, index 2 again chooses between the two candidates.
                switch (a[2]) {
                case 'm':
                    if (StringPool.Lookup(-188077183) == a) {
                        return ColorPalette2.Smilies3;
                    }
                    break;
                case 'y':
                    if (StringPool.Lookup(-188077266) == a) {
                        return ColorPalette2.Symbols3;
                    }
                    break;
                }
                break;
            case 15:
                // Index 14 is the last character of a 15-character string, and it tells apart the
                // two candidates of that length.
                switch (a[14]) {
                case '1':
                    if (StringPool.Lookup(-188077297) == a) {
                        return ColorPalette2.TrafficLights31;
                    }
                    break;
                case '2':
                    if (StringPool.Lookup(-188077083) == a) {
                        return ColorPalette2.TrafficLights32;
                    }
                    break;
                }
                break;
            // Lengths 14, 10 and 13 each have only one candidate, so there is no character switch
            // and the text is compared directly.
            case 14:
                if (StringPool.Lookup(-188077069) == a) {
                    return ColorPalette2.TrafficLights4;
                }
                break;
            case 10:
                if (StringPool.Lookup(-188077152) == a) {
                    return ColorPalette2.Triangles3;
                }
                break;
            case 13:
                if (StringPool.Lookup(-188077162) == a) {
                    return ColorPalette2.ColorSmilies3;
                }
                break;
            }
        }
        // Every path that does not return ends here, including null input and texts of unlisted
        // lengths. Unlike ParseRuleKind, unknown icon set names are treated as invalid data.
        throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-188077470));
    }
    /// <summary>
    /// Each of the eight values 0 through 7 has a pooled key that ParseComparisonOperator also
    /// recognises, so every listed value round-trips. Any other value returns null.
    /// </summary>
    internal static string GetOperatorText(BorderStyle6 a) {
        switch (a) {
        default:
            return null;
        case (BorderStyle6)0:
            return StringPool.Lookup(-187747893);
        case (BorderStyle6)1:
            return StringPool.Lookup(-187711328);
        case (BorderStyle6)2:
            return StringPool.Lookup(-187711318);
        case (BorderStyle6)3:
            return StringPool.Lookup(-187710737);
        case (BorderStyle6)4:
            return StringPool.Lookup(-187870743);
        case (BorderStyle6)5:
            return StringPool.Lookup(-187927864);
        case (BorderStyle6)6:
            return StringPool.Lookup(-188077504);
        case (BorderStyle6)7:
            return StringPool.Lookup(-188077482);
        }
    }
    /// <summary>
    /// Only two texts are recognised. Any other input, including null, gives Context, and no
    /// exception is thrown.
    /// </summary>
    internal static TextDirection2 ParseReadingOrder2(string a) {
        if (StringPool.Lookup(-188077532) == a) {
            return TextDirection2.LeftToRight;
        }
        if (StringPool.Lookup(-187982908) == a) {
            return TextDirection2.RightToLeft;
        }
        return TextDirection2.Context;
    }
    /// <summary>
    /// Context and any other value return null. ParseReadingOrder2 maps an unmatched or null text
    /// back to Context, so Context round-trips through null.
    /// </summary>
    internal static string GetReadingOrderText(TextDirection2 a) {
        if (a == TextDirection2.LeftToRight) {
            return StringPool.Lookup(-188077532);
        }
        if (a == TextDirection2.RightToLeft) {
            return StringPool.Lookup(-187982908);
        }
        return null;
    }
    /// <summary>
    /// Works like ParseReadingOrder2. The two recognised texts give modes 2 and 1, and everything
    /// else gives mode 0.
    /// </summary>
    internal static CompareMode ParseCompareMode(string a) {
        if (StringPool.Lookup(-187703450) == a) {
            return (CompareMode)2;
        }
        if (StringPool.Lookup(-187867472) == a) {
            return (CompareMode)1;
        }
        return (CompareMode)0;
    }
    /// <summary>
    /// Mode 0 and any other unlisted mode return null. That null parses back to mode 0 in
    /// ParseCompareMode.
    /// </summary>
    internal static string GetCompareModeText(CompareMode a) {
        if (a == (CompareMode)1) {
            return StringPool.Lookup(-187867472);
        }
        if (a == (CompareMode)2) {
            return StringPool.Lookup(-187703450);
        }
        return null;
    }
    /// <summary>
    /// Uses the same length-then-character dispatch as ParseIconSetKind. It covers all eight keys
    /// that GetOperatorText writes: three of length 3, one of length 10 and four of length 7.
    /// </summary>
    internal static BorderStyle6 ParseComparisonOperator(string a) {
        if (a != null) {
            switch (a.Length) {
            case 3:
                // The three 3-character operators differ at index 1, so that one character picks
                // the only possible candidate.
                switch (a[1]) {
                case 'a':
                    if (StringPool.Lookup(-187711328) == a) {
                        return (BorderStyle6)1;
                    }
                    break;
                case 'i':
                    if (StringPool.Lookup(-187711318) == a) {
                        return (BorderStyle6)2;
                    }
                    break;
                case 'u':
                    if (StringPool.Lookup(-187710737) == a) {
                        return (BorderStyle6)3;
                    }
                    break;
                }
                break;
            case 10:
                if (StringPool.Lookup(-187927864) == a) {
                    return (BorderStyle6)5;
                }
                break;
            case 7:
                // Among the four 7-character operators, the character at index 5 is the one that
                // differs, so each branch holds a single comparison.
                switch (a[5]) {
                case 'a':
                    if (StringPool.Lookup(-188077504) == a) {
                        return (BorderStyle6)6;
                    }
                    break;
                case 'i':
                    if (StringPool.Lookup(-188077482) == a) {
                        return (BorderStyle6)7;
                    }
                    break;
                case 'l':
                    if (StringPool.Lookup(-187747893) == a) {
                        return (BorderStyle6)0;
                    }
                    break;
                case 'n':
                    if (StringPool.Lookup(-187870743) == a) {
                        return (BorderStyle6)4;
                    }
                    break;
                }
                break;
            }
        }
        // Null, empty or unrecognised operator text throws rather than falling back to a default
        // value.
        throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187927935));
    }
    /// <summary>
    /// Covers FunctionKind values 0 through 9, each with a key that ParseThresholdKind also
    /// matches. Other values return null.
    /// </summary>
    internal static string GetThresholdKindText(FunctionKind a) {
        switch (a) {
        default:
            return null;
        case (FunctionKind)3:
            return StringPool.Lookup(-188077514);
        case (FunctionKind)5:
            return StringPool.Lookup(-187927426);
        case (FunctionKind)8:
            return StringPool.Lookup(-187927474);
        case (FunctionKind)6:
            return StringPool.Lookup(-187927457);
        case (FunctionKind)9:
            return StringPool.Lookup(-187927505);
        case (FunctionKind)4:
            return StringPool.Lookup(-187927492);
        case (FunctionKind)7:
            return StringPool.Lookup(-187927540);
        case (FunctionKind)0:
            return StringPool.Lookup(-187927523);
        case (FunctionKind)2:
            return StringPool.Lookup(-187927327);
        case (FunctionKind)1:
            return StringPool.Lookup(-187927306);
        }
    }
    /// <summary>
    /// Parses the ten texts GetThresholdKindText can write: five of length 9, four of length 8 and
    /// one of length 5. It uses length and then one character to narrow the choice before an exact
    /// comparison. Unknown or null text throws.
    /// </summary>
    internal static FunctionKind ParseThresholdKind(string a) {
        if (a != null) {
            switch (a.Length) {
            case 9:
                switch (a[0]) {
                case 'l':
                    // Kinds 3 and 5 share both length and first character, so both are compared in
                    // turn under this branch.
                    if (StringPool.Lookup(-188077514) == a) {
                        return (FunctionKind)3;
                    }
                    if (StringPool.Lookup(-187927426) == a) {
                        return (FunctionKind)5;
                    }
                    break;
                case 'n':
                    if (StringPool.Lookup(-187927457) == a) {
                        return (FunctionKind)6;
                    }
                    break;
                case 't':
                    if (StringPool.Lookup(-187927492) == a) {
                        return (FunctionKind)4;
                    }
                    break;
                case 'y':
                    if (StringPool.Lookup(-187927306) == a) {
                        return (FunctionKind)1;
                    }
                    break;
                }
                break;
            case 8:
                // The 8-character texts are told apart by the character at index 1.
                switch (a[1]) {
                case 'a':
                    if (StringPool.Lookup(-187927474) == a) {
                        return (FunctionKind)8;
                    }
                    break;
                case 'e':
                    if (StringPool.Lookup(-187927505) == a) {
                        return (FunctionKind)9;
                    }
                    break;
                case 'h':
                    if (StringPool.Lookup(-187927540) == a) {
                        return (FunctionKind)7;
                    }
                    break;
                case 'o':
                    if (StringPool.Lookup(-187927327) == a) {
                        return (FunctionKind)2;
                    }
                    break;
                }
                break;
            case 5:
                // Length 5 has a single candidate, kind 0, so it is compared directly.
                if (StringPool.Lookup(-187927523) == a) {
                    return (FunctionKind)0;
                }
                break;
            }
        }
        // All unmatched input ends here with an InvalidData exception.
        throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187927371));
    }
    /// <summary>
    /// Returns how many icons a built-in set uses: 3, 4 or 5. For example, TrafficLights4 gives 4
    /// and Boxes5 gives 5. None, CustomSet and any unlisted value keep the initial 0.
    /// </summary>
    internal static int GetIconSetIconCount(ColorPalette2 a) {
        int result = 0;
        switch (a) {
        case ColorPalette2.Arrows3:
        case ColorPalette2.ArrowsGray3:
        case ColorPalette2.Flags3:
        case ColorPalette2.Signs3:
        case ColorPalette2.Symbols3:
        case ColorPalette2.Symbols32:
        case ColorPalette2.TrafficLights31:
        case ColorPalette2.TrafficLights32:
        case ColorPalette2.Stars3:
        case ColorPalette2.Triangles3:
        case ColorPalette2.Smilies3:
        case ColorPalette2.ColorSmilies3:
            result = 3;
            break;
        case ColorPalette2.Arrows4:
        case ColorPalette2.ArrowsGray4:
        case ColorPalette2.Rating4:
        case ColorPalette2.RedToBlack4:
        case ColorPalette2.TrafficLights4:
            result = 4;
            break;
        case ColorPalette2.Arrows5:
        case ColorPalette2.ArrowsGray5:
        case ColorPalette2.Quarters5:
        case ColorPalette2.Rating5:
        case ColorPalette2.Boxes5:
            result = 5;
            break;
        }
        return result;
    }
    /// <summary>
    /// Removes everything from the last '.' onward and reads the trailing digits of what is left.
    /// For example, "abc12.xml" becomes "abc12" and returns 12. Only the last dot is removed, so
    /// "a1.b.c" becomes "a1.b", whose last character is not a digit, and the result is -1. The
    /// input must contain a '.': otherwise LastIndexOf returns -1 and Substring(0, -1) throws
    /// ArgumentOutOfRangeException. A null input throws NullReferenceException.
    /// </summary>
    internal static int ExtractTrailingIndex(string a) {
        int num = a.LastIndexOf('.');
        a = a.Substring(0, num);
        return ParseTrailingNumber(a);
    }
    /// <summary>
    /// Returns the number formed by the run of ASCII digits at the very end of the string, or -1 if
    /// there is none. For example, "x123" gives 123, "1a2" gives 2, and "12a" gives -1.
    /// </summary>
    internal static int ParseTrailingNumber(string a) {
        // Null or empty input returns -1 at once, before any string is built.
        if (a == null || a.Length == 0) {
            return -1;
        }
        try {
            bool flag = false;
            // The builder's capacity is the full input length, the most digits that can be
            // collected.
            StringBuilder stringBuilder = new StringBuilder(a.Length);
            // Scans from the last character toward the start, so only the final run of digits is
            // collected.
            for (int num = a.Length - 1; num >= 0; num--) {
                char c = a[num];
                if (c >= '0' && c <= '9') {
                    flag = true;
                    // Inserting at position 0 puts the digits back in their original order even
                    // though they are read backward. For "x123", the reads are 3, 2, 1 and the
                    // builder holds "3", then "23", then "123".
                    stringBuilder.Insert(0, c);
                }
                else {
                    // The first non-digit from the right ends the scan, so digits earlier in the
                    // string are ignored.
                    break;
                }
            }
            // The flag stays false when the last character is not a digit, and the method then
            // returns -1.
            if (flag) {
                // The digit text is converted by ParseIntClamped. Any exception thrown during the
                // scan or the conversion is caught by the empty catch below, and -1 is returned.
                return ParseIntClamped(stringBuilder.ToString());
            }
        }
        catch {
        }
        // -1 is the single "no number" result for every failure path: no trailing digits, or an
        // exception during conversion.
        return -1;
    }
}
