/// <summary>
/// Builds lists whose nine levels, 0 to 8, get number styles and format strings for numbered,
/// outline or bulleted use. Both builders first call CreateList, which either wraps a given
/// definition or makes a new multi-level one and writes default formats straight into its levels.
/// For the numbered and outline modes, they then add one level override per level. Every level,
/// default or override, is finished by SetLevel, which passes the same alignment, indents and
/// trailing character to ListLevelConfigurator. In the separated builder, the caller picks the
/// number style and separator.
/// </summary>
internal static class ListFactory2
{
    /// <summary>
    /// Passes variant 0 to CreateList. Bulleted mode returns the list without overrides, keeping
    /// either the given definition's levels or CreateList's defaults. Any other enum value throws
    /// ArgumentOutOfRangeException after the list has been created.
    /// </summary>
    internal static ZenbeMex.Lists.List BuildList(ZenbeMex.DocumentBase document, ListDefinition3 definition, ListApplyMode mode)
    {
        var list = CreateList(document, definition, 0);
        switch (mode)
        {
            case ListApplyMode.Numbered:
                ApplyNumberedLevels(list);
                return list;
            case ListApplyMode.Outline:
                ApplyOutlineLevels(list);
                return list;
            case ListApplyMode.Bulleted:
                return list;
            default:
                throw new System.ArgumentOutOfRangeException(StringTable2.Lookup(-2076805632));
        }
    }

    /// <summary>
    /// Same dispatch as BuildList, but with variant 1. repeatSeparator only matters in outline
    /// mode, where it decides whether a format argument receives the separator or null.
    /// </summary>
    internal static ZenbeMex.Lists.List BuildSeparatedList(ZenbeMex.DocumentBase document, ListDefinition3 definition, ListApplyMode mode, char separator, bool repeatSeparator, ZenbeMex.NumberStyle numberStyle)
    {
        var list = CreateList(document, definition, 1);
        switch (mode)
        {
            case ListApplyMode.Numbered:
                ApplySeparatedNumberedLevels(list, separator, numberStyle);
                return list;
            case ListApplyMode.Outline:
                ApplySeparatedOutlineLevels(list, separator, repeatSeparator, numberStyle);
                return list;
            case ListApplyMode.Bulleted:
                return list;
            default:
                throw new System.ArgumentOutOfRangeException(StringTable2.Lookup(-2076805571));
        }
    }

    /// <summary>
    /// A supplied definition is used as is, with none of the defaults below. When it is null, a new
    /// multi-level definition is made for the document and all nine levels are written directly,
    /// with createOverride false. These become the base levels that any later overrides are added
    /// on top of.
    /// </summary>
    private static ZenbeMex.Lists.List CreateList(ZenbeMex.DocumentBase document, ListDefinition3 definition, int variant)
    {
        if (definition != null)
            return new ZenbeMex.Lists.List(definition, variant);

        definition = new ListDefinition3(document, -1, ListTemplateKind.MultiLevel, 0);

        var list = new ZenbeMex.Lists.List(definition, variant);

        SetLevel(list, 0, ZenbeMex.NumberStyle.UppercaseRoman, StringTable2.Lookup(-2076758919), false);
        SetLevel(list, 1, ZenbeMex.NumberStyle.UppercaseLetter, StringTable2.Lookup(-2076805590), false);
        SetLevel(list, 2, ZenbeMex.NumberStyle.Arabic, StringTable2.Lookup(-2076805599), false);
        SetLevel(list, 3, ZenbeMex.NumberStyle.LowercaseLetter, StringTable2.Lookup(-2076805544), false);
        SetLevel(list, 4, ZenbeMex.NumberStyle.Arabic, StringTable2.Lookup(-2076805545), false);
        SetLevel(list, 5, ZenbeMex.NumberStyle.LowercaseLetter, StringTable2.Lookup(-2076805555), false);
        SetLevel(list, 6, ZenbeMex.NumberStyle.LowercaseRoman, StringTable2.Lookup(-2076805509), false);
        SetLevel(list, 7, ZenbeMex.NumberStyle.LowercaseLetter, StringTable2.Lookup(-2076805519), false);
        SetLevel(list, 8, ZenbeMex.NumberStyle.LowercaseRoman, StringTable2.Lookup(-2076805521), false);

        return list;
    }

    /// <summary>
    /// Adds nine overrides, one per level, cycling through Arabic, lowercase letter and lowercase
    /// Roman styles three times.
    /// </summary>
    private static void ApplyNumberedLevels(ZenbeMex.Lists.List list)
    {
        SetLevel(list, 0, ZenbeMex.NumberStyle.Arabic, StringTable2.Lookup(-2076758974));
        SetLevel(list, 1, ZenbeMex.NumberStyle.LowercaseLetter, StringTable2.Lookup(-2076805531));
        SetLevel(list, 2, ZenbeMex.NumberStyle.LowercaseRoman, StringTable2.Lookup(-2076805476));
        SetLevel(list, 3, ZenbeMex.NumberStyle.Arabic, StringTable2.Lookup(-2076805493));
        SetLevel(list, 4, ZenbeMex.NumberStyle.LowercaseLetter, StringTable2.Lookup(-2076805545));
        SetLevel(list, 5, ZenbeMex.NumberStyle.LowercaseRoman, StringTable2.Lookup(-2076805555));
        SetLevel(list, 6, ZenbeMex.NumberStyle.Arabic, StringTable2.Lookup(-2076805503));
        SetLevel(list, 7, ZenbeMex.NumberStyle.LowercaseLetter, StringTable2.Lookup(-2076805448));
        SetLevel(list, 8, ZenbeMex.NumberStyle.LowercaseRoman, StringTable2.Lookup(-2076805449));
    }

    /// <summary>
    /// Every level uses Arabic numbers; only the format strings differ from level to level.
    /// </summary>
    private static void ApplyOutlineLevels(ZenbeMex.Lists.List list)
    {
        SetLevel(list, 0, ZenbeMex.NumberStyle.Arabic, StringTable2.Lookup(-2076758919));
        SetLevel(list, 1, ZenbeMex.NumberStyle.Arabic, StringTable2.Lookup(-2076805458));
        SetLevel(list, 2, ZenbeMex.NumberStyle.Arabic, StringTable2.Lookup(-2076805413));
        SetLevel(list, 3, ZenbeMex.NumberStyle.Arabic, StringTable2.Lookup(-2076805418));
        SetLevel(list, 4, ZenbeMex.NumberStyle.Arabic, StringTable2.Lookup(-2076805433));
        SetLevel(list, 5, ZenbeMex.NumberStyle.Arabic, StringTable2.Lookup(-2076805386));
        SetLevel(list, 6, ZenbeMex.NumberStyle.Arabic, StringTable2.Lookup(-2076808933));
        SetLevel(list, 7, ZenbeMex.NumberStyle.Arabic, StringTable2.Lookup(-2076808946));
        SetLevel(list, 8, ZenbeMex.NumberStyle.Arabic, StringTable2.Lookup(-2076808905));
    }

    /// <summary>
    /// The char is appended by string concatenation, so it is the last character of every level's
    /// format, and all nine levels share the caller's numberStyle.
    /// </summary>
    private static void ApplySeparatedNumberedLevels(ZenbeMex.Lists.List list, char separator, ZenbeMex.NumberStyle numberStyle)
    {
        SetLevel(list, 0, numberStyle, StringTable2.Lookup(-2076746645) + separator);
        SetLevel(list, 1, numberStyle, StringTable2.Lookup(-2076808866) + separator);
        SetLevel(list, 2, numberStyle, StringTable2.Lookup(-2076808874) + separator);
        SetLevel(list, 3, numberStyle, StringTable2.Lookup(-2076808882) + separator);
        SetLevel(list, 4, numberStyle, StringTable2.Lookup(-2076808890) + separator);
        SetLevel(list, 5, numberStyle, StringTable2.Lookup(-2076808834) + separator);
        SetLevel(list, 6, numberStyle, StringTable2.Lookup(-2076808842) + separator);
        SetLevel(list, 7, numberStyle, StringTable2.Lookup(-2076808850) + separator);
        SetLevel(list, 8, numberStyle, StringTable2.Lookup(-2076808858) + separator);
    }

    /// <summary>
    /// Boxing the char once lets both format arguments share it. When repeatSeparator is false,
    /// trailingValue is null, and string.Format renders each placeholder bound to it as empty text.
    /// Level 0's format receives only trailingValue as its single argument.
    /// </summary>
    private static void ApplySeparatedOutlineLevels(ZenbeMex.Lists.List list, char separator, bool repeatSeparator, ZenbeMex.NumberStyle numberStyle)
    {
        object separatorValue = separator;
        object trailingValue = repeatSeparator ? separatorValue : null;

        SetLevel(list, 0, numberStyle, string.Format(StringTable2.Lookup(-2076808802), trailingValue));
        SetLevel(list, 1, numberStyle, string.Format(StringTable2.Lookup(-2076808821), separatorValue, trailingValue));
        SetLevel(list, 2, numberStyle, string.Format(StringTable2.Lookup(-2076808828), separatorValue, trailingValue));
        SetLevel(list, 3, numberStyle, string.Format(StringTable2.Lookup(-2076808791), separatorValue, trailingValue));
        SetLevel(list, 4, numberStyle, string.Format(StringTable2.Lookup(-2076808750), separatorValue, trailingValue));
        SetLevel(list, 5, numberStyle, string.Format(StringTable2.Lookup(-2076808705), separatorValue, trailingValue));
        SetLevel(list, 6, numberStyle, string.Format(StringTable2.Lookup(-2076809192), separatorValue, trailingValue));
        SetLevel(list, 7, numberStyle, string.Format(StringTable2.Lookup(-2076809155), separatorValue, trailingValue));
        SetLevel(list, 8, numberStyle, string.Format(StringTable2.Lookup(-2076809130), separatorValue, trailingValue));
    }

    /// <summary>
    /// Used by the mode-specific methods. Each call appends a new LevelOverride rather than reusing
    /// an existing one.
    /// </summary>
    private static void SetLevel(ZenbeMex.Lists.List list, int levelIndex, ZenbeMex.NumberStyle numberStyle, string format)
    {
        SetLevel(list, levelIndex, numberStyle, format, true);
    }

    private static void SetLevel(ZenbeMex.Lists.List list, int levelIndex, ZenbeMex.NumberStyle numberStyle, string format, bool createOverride)
    {
        LevelOverride levelOverride;
        ZenbeMex.Lists.ListLevel level;

        // The override is registered with the list before its level is configured. The level
        // returned by GetOverrideLevel is the one that receives the format.
        if (createOverride)
        {
            levelOverride = new LevelOverride(list.Document, levelIndex);
            levelOverride.OverridesFormatting = true;
            list.GetLevelOverrides().Add(levelOverride);
            level = levelOverride.GetOverrideLevel();
        }
        else
        {
            // Without an override, the definition's own level at that index is edited directly.
            level = list.ListLevels[levelIndex];
        }

        // All levels get left alignment and ListTrailingCharacter.Nothing; only the index, number
        // style and format vary between calls.
        ListLevelConfigurator.Configure(level, levelIndex, numberStyle, format, ZenbeMex.Lists.ListLevelAlignment.Left, 0, 0, 0, 12287, ZenbeMex.Lists.ListTrailingCharacter.Nothing);
    }
}
