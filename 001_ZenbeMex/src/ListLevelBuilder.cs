/*
 * Turns a parsed list-style property bag into a ListLevel2. BuildListLevel first writes the
 * properties into a new paragraph format. Then, between PushElement and CloseCurrent on the style
 * writer, it writes them into a second property set through the list writer, and both sets become
 * the level. A chain of Apply methods then each read one property and call one setter on the
 * level, doing nothing when the value is NaN, empty or not one of the expected table strings.
 * Keyword values are lowered before comparison, so their case is ignored.
 */
using System;
using ZenbeMex;
using ZenbeMex.Lists;

/// <summary>
/// Builds a list level from the properties of a list style.
/// </summary>
internal sealed class ListLevelBuilder
{
    /// <summary>
    /// Holds one key per accepted restart-level value. ApplyRestartLevel uses the last character of
    /// a six-character value, a digit n, to pick entry n - 1, then requires the whole value to
    /// equal that string.
    /// </summary>
    private static readonly int[] RestartLevelKeys = new int[]
    {
        1247802222, 1247802954, 1247802949, 1247802928, 1247802915,
        1247802910, 1247802889, 1247802884, 1247802871
    };

    /// <summary>
    /// Any of these strings maps to NumberStyle.Arabic, and this group is checked last, after every
    /// other style.
    /// </summary>
    private static readonly int[] ArabicStyleKeys = new int[]
    {
        1246927302, 1246927282, 1247801878, 1247801855, 1247801824, 1247801801,
        1247801778, 1247186309, 1246927059, 1247801760, 1247801749, 1247801722,
        1247801711, 1247801692, 1246927354, 1246927054, 1247136160, 1247186259,
        1247801619, 1247801587, 1247801555, 1247801395, 1247801370, 1247801345,
        1247803368, 1247803347, 1247803334, 1247803305, 1247803290, 1247803275,
        1247803251, 1247803227, 1247803203, 1247803169, 1247801647, 1247801523,
        1247801500, 1247801470, 1247801424, 1247803143, 1247803107, 1247803072,
        1247803044
    };

    /// <summary>
    /// Creates a list level and applies the list style properties to it.
    /// </summary>
    internal static ListLevel2 BuildListLevel(DocumentStyleWriter styleWriter, PropertyWriter propertyWriter, ListWriter listWriter, PropertyBag2 properties)
    {
        ParagraphFormat3 paragraphFormat = new ParagraphFormat3();
        propertyWriter.Write(paragraphFormat, properties, true);
        IEditableNameTree element = new SourceDocument(StringTable.Get(1247103157), false);
        // The element pushed here stays current while the list writer runs, and CloseCurrent must
        // close it before the level is built.
        styleWriter.PushElement(element, properties, false);
        PropertyBag4 paragraphProperties = new PropertyBag4();
        listWriter.Write(paragraphProperties, properties, false, false, true);
        // When the paragraph format carries attribute 1560, its list id is copied into the
        // paragraph properties.
        if (paragraphFormat.GetAttribute(1560) != null)
        {
            paragraphProperties.SetValue(BoolValue.FromValue(paragraphFormat.GetListId()));
        }
        styleWriter.CloseCurrent();
        ListLevel2 level = new ListLevel2(paragraphFormat, paragraphProperties);
        // Each Apply call reads its own property and calls only its own setters, so a value that
        // doesn't match leaves just that setting untouched.
        ApplyListId(level, properties);
        ApplyListKind(level, properties);
        ApplyTemplateId(level, properties);
        ApplyListName(level, properties);
        ApplyRestart(level, properties);
        ApplyLegal(level, properties);
        ApplyIndent(level, properties);
        ApplyTextIndent(level, properties);
        ApplyLegacy(level, properties);
        ApplyNumberStyle(level, properties);
        ApplyAlignment(level, properties);
        ApplyRestartLevel(level, properties);
        ApplyStartAt(level, properties);
        ApplyStyleLink(level, properties);
        ApplyTrailingCharacter(level, properties);
        ApplyTabStop(level, properties);
        ApplyFontName(level, properties);
        ApplyLevelText(level, properties);
        return level;
    }

    private static void ApplyListId(ListLevel2 level, PropertyBag2 properties)
    {
        double value = properties.GetNumber(StringTable.Get(1247802178));
        if (!MathUtil.IsNaN(value))
        {
            // The cast drops the fraction toward zero, so 3.7 gives 3 and -1.5 gives -1.
            level.SetListId((int)value);
        }
    }

    private static void ApplyListKind(ListLevel2 level, PropertyBag2 properties)
    {
        string value = properties.GetString(StringTable.Get(1247802160)).ToLowerInvariant();
        ListKind kind;
        if (value == StringTable.Get(1247802148))
        {
            kind = ListKind.HybridMultiLevel;
        }
        else if (value == StringTable.Get(1247571201))
        {
            kind = ListKind.MultiLevel;
        }
        else if (value == StringTable.Get(1247802135))
        {
            kind = ListKind.SingleLevel;
        }
        else
        {
            return;
        }
        level.SetListKind(kind);
    }

    private static void ApplyTemplateId(ListLevel2 level, PropertyBag2 properties)
    {
        PropertyValue value = properties[StringTable.Get(1247802114)];
        if (value == null)
        {
            return;
        }
        // Every value must be a number, or nothing is set; when there are several numbers, only
        // the first is used.
        for (int i = 0; i < value.GetValues().GetCount(); i++)
        {
            if (value.GetValues()[i].GetKind() != ValueKind4.Number)
            {
                return;
            }
        }
        double first = value.GetValues().GetFirst().GetNumber();
        level.SetTemplateId((int)first);
    }

    private static void ApplyListName(ListLevel2 level, PropertyBag2 properties)
    {
        PropertyValue value = properties[StringTable.Get(1247802094)];
        // Only a single value is used; zero or several values leave the name unset.
        if (value == null || value.GetValues().GetCount() != 1)
        {
            return;
        }
        Value2 first = value.GetValues().GetFirst();
        ValueKind4 kind = first.GetKind();
        string text;
        // Argument values give their own text and the simple kinds give their ToText form. List,
        // Function and any other kind give null, which HasText rejects.
        switch (kind)
        {
            case ValueKind4.Argument:
                text = ((ArgumentValue)first).GetText();
                break;
            case ValueKind4.Identifier:
            case ValueKind4.String:
            case ValueKind4.Number:
            case ValueKind4.Percentage:
            case ValueKind4.Length:
            case ValueKind4.Angle:
            case ValueKind4.Color:
            case ValueKind4.Url:
                text = first.ToText();
                break;
            case ValueKind4.List:
            case ValueKind4.Function:
                text = null;
                break;
            default:
                text = null;
                break;
        }
        if (StringHelper.HasText(text))
        {
            level.SetListName(text);
        }
    }

    private static void ApplyRestart(ListLevel2 level, PropertyBag2 properties)
    {
        string value = properties.GetString(StringTable.Get(1247802066)).ToLowerInvariant();
        // The two recognised values set different flags, and any other value sets neither.
        if (value == StringTable.Get(1247802040))
        {
            level.SetRestartAtSection(true);
        }
        else if (value == StringTable.Get(1247802026))
        {
            level.SetRestartAfterLevel(true);
        }
    }

    private static void ApplyLegal(ListLevel2 level, PropertyBag2 properties)
    {
        string value = properties.GetString(StringTable.Get(1247802011)).ToLowerInvariant();
        // Uses the same two table strings as ApplyLegacy: the first sets false, the second sets
        // true, and any other value leaves the flag unset.
        if (value == StringTable.Get(1247037530))
        {
            level.SetLegal(false);
        }
        else if (value == StringTable.Get(1247739767))
        {
            level.SetLegal(true);
        }
    }

    private static void ApplyIndent(ListLevel2 level, PropertyBag2 properties)
    {
        double value = properties.GetLength(StringTable.Get(1247801996));
        // An absolute length wins; the relative form of the same property is read only when
        // GetLength gives NaN.
        if (!MathUtil.IsNaN(value))
        {
            level.SetIndent(value);
            return;
        }
        double relative = properties.GetRelativeLength(StringTable.Get(1247801996));
        if (!MathUtil.IsNaN(relative))
        {
            level.SetRelativeIndent(relative);
        }
    }

    private static void ApplyTextIndent(ListLevel2 level, PropertyBag2 properties)
    {
        // As in ApplyIndent, the relative form is only a fallback for a NaN absolute length.
        double value = properties.GetLength(StringTable.Get(1247801966));
        if (!MathUtil.IsNaN(value))
        {
            level.SetTextIndent(value);
            return;
        }
        double relative = properties.GetRelativeLength(StringTable.Get(1247801966));
        if (!MathUtil.IsNaN(relative))
        {
            level.SetRelativeTextIndent(relative);
        }
    }

    private static void ApplyLegacy(ListLevel2 level, PropertyBag2 properties)
    {
        string value = properties.GetString(StringTable.Get(1247801929)).ToLowerInvariant();
        if (value == StringTable.Get(1247037530))
        {
            level.SetLegacy(false);
        }
        else if (value == StringTable.Get(1247739767))
        {
            level.SetLegacy(true);
        }
    }

    private static void ApplyNumberStyle(ListLevel2 level, PropertyBag2 properties)
    {
        string value = properties.GetString(StringTable.Get(1247801908)).ToLowerInvariant();
        NumberStyle numberStyle;
        // The checks run in order and the first match wins, so a string listed in two groups would
        // take the earlier style. The key used for None also means Nothing in
        // ApplyTrailingCharacter and no tab stop in ApplyTabStop.
        if (Matches(value, 1247734368, 1247609962))
        {
            numberStyle = NumberStyle.LowercaseLetter;
        }
        else if (Matches(value, 1247734358, 1247609944))
        {
            numberStyle = NumberStyle.UppercaseLetter;
        }
        else if (Matches(value, 1247609934, 1247734340))
        {
            numberStyle = NumberStyle.LowercaseRoman;
        }
        else if (Matches(value, 1247734314, 1247609916))
        {
            numberStyle = NumberStyle.UppercaseRoman;
        }
        else if (Matches(value, 1247211506, 1247021692))
        {
            numberStyle = NumberStyle.Bullet;
        }
        else if (Matches(value, 1247801665))
        {
            numberStyle = NumberStyle.LeadingZero;
        }
        else if (Matches(value, 1247103498))
        {
            numberStyle = NumberStyle.None;
        }
        else if (Matches(value, ArabicStyleKeys))
        {
            numberStyle = NumberStyle.Arabic;
        }
        else
        {
            return;
        }
        level.SetNumberStyle(numberStyle);
    }

    private static bool Matches(string value, params int[] keys)
    {
        // Returns true at the first key whose string equals the value; an empty key list gives
        // false.
        foreach (int key in keys)
        {
            if (value == StringTable.Get(key))
            {
                return true;
            }
        }
        return false;
    }

    private static void ApplyAlignment(ListLevel2 level, PropertyBag2 properties)
    {
        string value = properties.GetString(StringTable.Get(1247803022)).ToLowerInvariant();
        ListLevelAlignment alignment;
        if (value == StringTable.Get(1247037715))
        {
            alignment = ListLevelAlignment.Center;
        }
        else if (value == StringTable.Get(1247104941))
        {
            alignment = ListLevelAlignment.Left;
        }
        else if (value == StringTable.Get(1247259727))
        {
            alignment = ListLevelAlignment.Right;
        }
        else
        {
            return;
        }
        level.SetAlignment(alignment);
    }

    private static void ApplyRestartLevel(ListLevel2 level, PropertyBag2 properties)
    {
        string value = properties.GetString(StringTable.Get(1247802990)).ToLowerInvariant();
        // Every accepted value is six characters long, so other lengths are rejected before any
        // indexing.
        if (value.Length != 6)
        {
            return;
        }
        // For example, a six-character value ending in '3' gives index 2 and must equal the string
        // at RestartLevelKeys[2]. A value ending in '0' gives -1, and any character past '9' gives
        // 9 or more; both are ignored.
        int index = value[5] - '1';
        if (index < 0 || index >= RestartLevelKeys.Length || value != StringTable.Get(RestartLevelKeys[index]))
        {
            return;
        }
        level.SetRestartLevel(index);
    }

    private static void ApplyStartAt(ListLevel2 level, PropertyBag2 properties)
    {
        double value = properties.GetNumber(StringTable.Get(1247802850));
        if (!MathUtil.IsNaN(value))
        {
            // The value is truncated toward zero, like the list id.
            level.SetStartAt((int)value);
        }
    }

    private static void ApplyStyleLink(ListLevel2 level, PropertyBag2 properties)
    {
        // Unlike the keyword properties, this value is not lowered, so its case is kept.
        string value = properties.GetRawString(StringTable.Get(1247802825));
        if (StringHelper.HasText(value))
        {
            level.SetStyleLink(value);
        }
    }

    private static void ApplyTrailingCharacter(ListLevel2 level, PropertyBag2 properties)
    {
        string value = properties.GetString(StringTable.Get(1247802806)).ToLowerInvariant();
        ListTrailingCharacter trailingCharacter;
        if (value == StringTable.Get(1247103498))
        {
            trailingCharacter = ListTrailingCharacter.Nothing;
        }
        else if (value == StringTable.Get(1247024978))
        {
            trailingCharacter = ListTrailingCharacter.Space;
        }
        else if (value == StringTable.Get(1247592637))
        {
            trailingCharacter = ListTrailingCharacter.Tab;
        }
        else
        {
            return;
        }
        level.SetTrailingCharacter(trailingCharacter);
    }

    private static void ApplyTabStop(ListLevel2 level, PropertyBag2 properties)
    {
        // The keyword is tested before the length, so it sets NoTabStop and skips the length
        // entirely; SetTabStop is called only for a numeric length.
        if (properties.IsValue(StringTable.Get(1247802783), StringTable.Get(1247103498)))
        {
            level.SetNoTabStop(true);
            return;
        }
        double value = properties.GetLength(StringTable.Get(1247802783));
        if (!MathUtil.IsNaN(value))
        {
            level.SetTabStop(value);
        }
    }

    private static void ApplyFontName(ListLevel2 level, PropertyBag2 properties)
    {
        PropertyValue value = properties[StringTable.Get(1247802758)];
        if (value == null || value.GetValues().GetCount() != 1)
        {
            return;
        }
        Value2 first = value.GetValues().GetFirst();
        ValueKind4 kind = first.GetKind();
        // Only a single identifier or argument value sets the font, and GetKey is used rather than
        // the value's text.
        if (kind == ValueKind4.Identifier || kind == ValueKind4.Argument)
        {
            level.SetFontName(first.GetKey());
        }
    }

    private static void ApplyLevelText(ListLevel2 level, PropertyBag2 properties)
    {
        // The decoded string is used as it is, and an empty result leaves the level text unset.
        string value = properties.GetDecodedString(StringTable.Get(1247614429));
        if (StringHelper.HasText(value))
        {
            level.SetLevelText(value);
        }
    }
}
