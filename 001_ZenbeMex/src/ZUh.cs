/*
 * Builds numbered lists, either from a supplied definition or from a default nine-level
 * definition, then can restyle every level through per-level overrides. Both entry points create
 * the list first and then switch on the kind. Outline and Legal each rewrite all nine levels, None
 * keeps the levels as created, and any other value throws ArgumentOutOfRangeException. d uses list
 * id 0 and fixed styles, while v uses list id 1 and builds formats from a caller-supplied
 * separator and style.
 */
using System;
using ZenbeMex;
using ZenbeMex.Lists;

internal static class ZUh {
    /// <summary>
    /// Outline gives the levels an Arabic, lowercase letter, lowercase Roman cycle repeated three
    /// times, and Legal makes all nine levels Arabic.
    /// </summary>
    internal static List d(DocumentBase doc, rUa definition, cUW kind) {
        List list = ZUh.CreateList(doc, definition, 0);
        switch (kind) {
            case cUW.Outline:
                ApplyOutlineLevels(list);
                break;
            case cUW.Legal:
                ApplyLeelriRios(list);
                break;
            case cUW.None:
                break;
            default:
                throw new ArgumentOutOfRangeException(YFP.O(-746046687));
        }
        return list;
    }

    /// <summary>
    /// Every level gets the same style. For Outline the separator is appended to each level's
    /// format, and for Legal it is passed into a format template.
    /// </summary>
    internal static List v(DocumentBase doc, rUa definition, cUW kind, char separator, bool repeatSeparator, NumberStyle style) {
        List list = ZUh.CreateList(doc, definition, 1);
        switch (kind) {
            case cUW.Outline:
                ZUh.ApplyDelimitedLevels(list, separator, style);
                break;
            case cUW.Legal:
                ApplyFormattedLevels(list, separator, repeatSeparator, style);
                break;
            case cUW.None:
                break;
            default:
                throw new ArgumentOutOfRangeException(YFP.O(-746046700));
        }
        return list;
    }
    /// <summary>
    /// A supplied definition is used as it is. Only when it is null is a new multi-level definition
    /// built, and its nine levels are then set directly on the definition rather than through
    /// overrides.
    /// </summary>
    private static List CreateList(DocumentBase doc, rUa definition, int listId) {
        if (definition != null) {
            return new List(definition, listId);
        }
        definition = new rUa(doc, -1, SUa.MultiLevel, 0);
        List list = new List(definition, listId);
        InitLevel(list, 0, NumberStyle.UppercaseRoman, YFP.O(-746028255), false);
        InitLevel(list, 1, NumberStyle.UppercaseLetter, YFP.O(-746046689), false);
        InitLevel(list, 2, NumberStyle.Arabic, YFP.O(-746046720), false);
        InitLevel(list, 3, NumberStyle.LowercaseLetter, YFP.O(-746046711), false);
        InitLevel(list, 4, NumberStyle.Arabic, YFP.O(-746047246), false);
        InitLevel(list, 5, NumberStyle.LowercaseLetter, YFP.O(-746047260), false);
        InitLevel(list, 6, NumberStyle.LowercaseRoman, YFP.O(-746047250), false);
        InitLevel(list, 7, NumberStyle.LowercaseLetter, YFP.O(-746047280), false);
        InitLevel(list, 8, NumberStyle.LowercaseRoman, YFP.O(-746047270), false);
        return list;
    }
    private static void ApplyOutlineLevels(List list) {
        SetLevel(list, 0, NumberStyle.Arabic, YFP.O(-746028232));
        SetLevel(list, 1, NumberStyle.LowercaseLetter, YFP.O(-746047284));
        SetLevel(list, 2, NumberStyle.LowercaseRoman, YFP.O(-746047307));
        SetLevel(list, 3, NumberStyle.Arabic, YFP.O(-746047298));
        SetLevel(list, 4, NumberStyle.LowercaseLetter, YFP.O(-746047246));
        SetLevel(list, 5, NumberStyle.LowercaseRoman, YFP.O(-746047260));
        SetLevel(list, 6, NumberStyle.Arabic, YFP.O(-746047328));
        SetLevel(list, 7, NumberStyle.LowercaseLetter, YFP.O(-746047319));
        SetLevel(list, 8, NumberStyle.LowercaseRoman, YFP.O(-746047342));
    }
    private static void ApplyLeelriRios(List list) {
        SetLevel(list, 0, NumberStyle.Arabic, YFP.O(-746028255));
        SetLevel(list, 1, NumberStyle.Arabic, YFP.O(-746047333));
        SetLevel(list, 2, NumberStyle.Arabic, YFP.O(-746047346));
        SetLevel(list, 3, NumberStyle.Arabic, YFP.O(-746047373));
        SetLevel(list, 4, NumberStyle.Arabic, YFP.O(-746047390));
        SetLevel(list, 5, NumberStyle.Arabic, YFP.O(-746047405));
        SetLevel(list, 6, NumberStyle.Arabic, YFP.O(-746047410));
        SetLevel(list, 7, NumberStyle.Arabic, YFP.O(-746047429));
        SetLevel(list, 8, NumberStyle.Arabic, YFP.O(-746047470));
    }
    private static void ApplyDelimitedLevels(List list, char separator, NumberStyle style) {
        // For example, with separator ')', level 0's format is its fixed text followed by ')'.
        SetLevel(list, 0, style, YFP.O(-745991390) + separator.ToString());
        SetLevel(list, 1, style, YFP.O(-746047477) + separator.ToString());
        SetLevel(list, 2, style, YFP.O(-746046989) + separator.ToString());
        SetLevel(list, 3, style, YFP.O(-746046981) + separator.ToString());
        SetLevel(list, 4, style, YFP.O(-746047005) + separator.ToString());
        SetLevel(list, 5, style, YFP.O(-746046997) + separator.ToString());
        SetLevel(list, 6, style, YFP.O(-746047021) + separator.ToString());
        SetLevel(list, 7, style, YFP.O(-746047013) + separator.ToString());
        SetLevel(list, 8, style, YFP.O(-746047037) + separator.ToString());
    }
    private static void ApplyFormattedLevels(List list, char separator, bool repeatSeparator, NumberStyle style) {
        object sep = separator;
        // When repeatSeparator is false, trailing is null, and string.Format renders a null
        // argument as an empty string, so the trailing placeholder drops out. Level 0's template
        // receives only trailing, so the separator appears there only when it is repeated.
        object trailing = repeatSeparator ? sep : null;
        SetLevel(list, 0, style, string.Format(YFP.O(-746047029), trailing));
        SetLevel(list, 1, style, string.Format(YFP.O(-746047042), sep, trailing));
        SetLevel(list, 2, style, string.Format(YFP.O(-746047059), sep, trailing));
        SetLevel(list, 3, style, string.Format(YFP.O(-746047080), sep, trailing));
        SetLevel(list, 4, style, string.Format(YFP.O(-746047113), sep, trailing));
        SetLevel(list, 5, style, string.Format(YFP.O(-746047126), sep, trailing));
        SetLevel(list, 6, style, string.Format(YFP.O(-746047159), sep, trailing));
        SetLevel(list, 7, style, string.Format(YFP.O(-746047212), sep, trailing));
        SetLevel(list, 8, style, string.Format(YFP.O(-746045709), sep, trailing));
    }
    private static void SetLevel(List list, int level, NumberStyle style, string format) {
        InitLevel(list, level, style, format, true);
    }
    /// <summary>
    /// With createOverride true, a new override for the level is added to the list and the
    /// override's own level object is formatted, leaving the definition's level untouched. With
    /// false, the definition's level at that index is formatted in place.
    /// </summary>
    private static void InitLevel(List list, int level, NumberStyle style, string format, bool createOverride) {
        ListLevel listLevel;
        if (createOverride) {
            HUa levelOverride = new HUa(list.Document, level);
            levelOverride.c = true;
            list.Y().c(levelOverride);
            listLevel = levelOverride.O();
        } else {
            listLevel = list.ListLevels[level];
        }
        // Every level gets left alignment and no trailing character after the number, whatever
        // style the caller passes.
        aUa.n(listLevel, level, style, format, ListLevelAlignment.Left, 0, 0, 0, 12287, ListTrailingCharacter.Nothing);
    }
}
