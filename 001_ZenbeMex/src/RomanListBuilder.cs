/// <summary>
/// Builds nine-level lists in which each level gets a number style and a format string from
/// StringTable. Both entry points first get a base list from CreateBaseList, which either wraps a
/// supplied definition or creates one with a default style per level. Unless the kind is Outline,
/// they then layer nine level overrides on top. Every level write goes through SetLevel, which
/// chooses whether the base level or a new override receives the values, and ends in
/// ListLevelWriter.Apply.
/// </summary>
internal static class RomanListBuilder
{
    internal static ZenbeMex.Lists.List CreateList(ZenbeMex.DocumentBase document, ListDefinition definition, ListTemplateKind kind)
    {
        // Variant 0 here, against 1 in CreateDelimitedList, is the only difference between the two
        // base lists.
        ZenbeMex.Lists.List list = CreateBaseList(document, definition, 0);

        switch (kind)
        {
            case ListTemplateKind.Combination:
                ApplyCombinationLevels(list);
                break;

            case ListTemplateKind.Legal:
                ApplyLeelriRios(list);
                break;

            // Outline adds no overrides, so the result keeps only the base list's levels: either
            // the supplied definition's own levels or the defaults written by CreateBaseList.
            case ListTemplateKind.Outline:
                break;

            // Any other kind throws, and the list built so far is not returned.
            default:
                throw new System.ArgumentOutOfRangeException(StringTable.GetString(1247234464));
        }

        return list;
    }

    /// <summary>
    /// Here the caller picks one number style for all nine levels and a delimiter character that is
    /// added to each level's format string.
    /// </summary>
    internal static ZenbeMex.Lists.List CreateDelimitedList(ZenbeMex.DocumentBase document, ListDefinition definition, ListTemplateKind kind, char delimiter, bool repeatDelimiter, ZenbeMex.NumberStyle style)
    {
        ZenbeMex.Lists.List list = CreateBaseList(document, definition, 1);

        switch (kind)
        {
            case ListTemplateKind.Combination:
                ApplyDelimitedLevels(list, delimiter, style);
                break;

            case ListTemplateKind.Legal:
                ApplyLegalDelimitedLevels(list, delimiter, repeatDelimiter, style);
                break;

            case ListTemplateKind.Outline:
                break;

            default:
                throw new System.ArgumentOutOfRangeException(StringTable.GetString(1247234461));
        }

        return list;
    }

    /// <summary>
    /// With a non-null definition, the list is returned as is and no levels are written. Only when
    /// definition is null is a new multi-level definition made and its nine levels filled. Passing
    /// useOverride false makes those values land on the list's own ListLevels rather than on
    /// overrides.
    /// </summary>
    private static ZenbeMex.Lists.List CreateBaseList(ZenbeMex.DocumentBase document, ListDefinition definition, int variant)
    {
        if (definition != null)
            return new ZenbeMex.Lists.List(definition, variant);

        definition = new ListDefinition(document, -1, ListKind.MultiLevel, 0);
        ZenbeMex.Lists.List list = new ZenbeMex.Lists.List(definition, variant);

        SetLevel(list, 0, ZenbeMex.NumberStyle.UppercaseRoman, StringTable.GetString(1247150888), false);
        SetLevel(list, 1, ZenbeMex.NumberStyle.UppercaseLetter, StringTable.GetString(1247234442), false);
        SetLevel(list, 2, ZenbeMex.NumberStyle.Arabic, StringTable.GetString(1247234433), false);
        SetLevel(list, 3, ZenbeMex.NumberStyle.LowercaseLetter, StringTable.GetString(1247234424), false);
        SetLevel(list, 4, ZenbeMex.NumberStyle.Arabic, StringTable.GetString(1247234423), false);
        SetLevel(list, 5, ZenbeMex.NumberStyle.LowercaseLetter, StringTable.GetString(1247234413), false);
        SetLevel(list, 6, ZenbeMex.NumberStyle.LowercaseRoman, StringTable.GetString(1247234395), false);
        SetLevel(list, 7, ZenbeMex.NumberStyle.LowercaseLetter, StringTable.GetString(1247234385), false);
        SetLevel(list, 8, ZenbeMex.NumberStyle.LowercaseRoman, StringTable.GetString(1247234383), false);

        return list;
    }

    private static void ApplyCombinationLevels(ZenbeMex.Lists.List list)
    {
        SetLevel(list, 0, ZenbeMex.NumberStyle.Arabic, StringTable.GetString(1247150897));
        SetLevel(list, 1, ZenbeMex.NumberStyle.LowercaseLetter, StringTable.GetString(1247234373));
        SetLevel(list, 2, ZenbeMex.NumberStyle.LowercaseRoman, StringTable.GetString(1247234364));
        SetLevel(list, 3, ZenbeMex.NumberStyle.Arabic, StringTable.GetString(1247234347));
        SetLevel(list, 4, ZenbeMex.NumberStyle.LowercaseLetter, StringTable.GetString(1247234423));
        SetLevel(list, 5, ZenbeMex.NumberStyle.LowercaseRoman, StringTable.GetString(1247234413));
        SetLevel(list, 6, ZenbeMex.NumberStyle.Arabic, StringTable.GetString(1247234337));
        SetLevel(list, 7, ZenbeMex.NumberStyle.LowercaseLetter, StringTable.GetString(1247234328));
        SetLevel(list, 8, ZenbeMex.NumberStyle.LowercaseRoman, StringTable.GetString(1247234327));
    }

    /// <summary>
    /// Legal kind uses Arabic numbering at every level, so the levels differ only in their format
    /// strings.
    /// </summary>
    private static void ApplyLeelriRios(ZenbeMex.Lists.List list)
    {
        SetLevel(list, 0, ZenbeMex.NumberStyle.Arabic, StringTable.GetString(1247150888));
        SetLevel(list, 1, ZenbeMex.NumberStyle.Arabic, StringTable.GetString(1247234318));
        SetLevel(list, 2, ZenbeMex.NumberStyle.Arabic, StringTable.GetString(1247234299));
        SetLevel(list, 3, ZenbeMex.NumberStyle.Arabic, StringTable.GetString(1247234294));
        SetLevel(list, 4, ZenbeMex.NumberStyle.Arabic, StringTable.GetString(1247234279));
        SetLevel(list, 5, ZenbeMex.NumberStyle.Arabic, StringTable.GetString(1247234262));
        SetLevel(list, 6, ZenbeMex.NumberStyle.Arabic, StringTable.GetString(1247234235));
        SetLevel(list, 7, ZenbeMex.NumberStyle.Arabic, StringTable.GetString(1247234222));
        SetLevel(list, 8, ZenbeMex.NumberStyle.Arabic, StringTable.GetString(1247234199));
    }

    private static void ApplyDelimitedLevels(ZenbeMex.Lists.List list, char delimiter, ZenbeMex.NumberStyle style)
    {
        // Each format is the table entry with the delimiter appended; for example, a '.' delimiter
        // yields the entry followed by one '.'.
        SetLevel(list, 0, style, StringTable.GetString(1247179712) + delimiter.ToString());
        SetLevel(list, 1, style, StringTable.GetString(1247234174) + delimiter.ToString());
        SetLevel(list, 2, style, StringTable.GetString(1247234166) + delimiter.ToString());
        SetLevel(list, 3, style, StringTable.GetString(1247234158) + delimiter.ToString());
        SetLevel(list, 4, style, StringTable.GetString(1247234150) + delimiter.ToString());
        SetLevel(list, 5, style, StringTable.GetString(1247234142) + delimiter.ToString());
        SetLevel(list, 6, style, StringTable.GetString(1247234134) + delimiter.ToString());
        SetLevel(list, 7, style, StringTable.GetString(1247234126) + delimiter.ToString());
        SetLevel(list, 8, style, StringTable.GetString(1247234118) + delimiter.ToString());
    }

    private static void ApplyLegalDelimitedLevels(ZenbeMex.Lists.List list, char delimiter, bool repeatDelimiter, ZenbeMex.NumberStyle style)
    {
        // The delimiter is boxed once and reused in every string.Format call. When repeatDelimiter
        // is false the optional argument is null, which string.Format writes as an empty string,
        // so the placeholder that refers to it drops out.
        object obj = delimiter;
        object valueOrDefault = repeatDelimiter ? obj : null;
        // Level 0 passes only the optional delimiter, as argument 0. Levels 1 to 8 pass the
        // delimiter as argument 0 and the optional one as argument 1. An entry referencing a
        // higher index would make string.Format throw FormatException.
        SetLevel(list, 0, style, string.Format(StringTable.GetString(1247234110), valueOrDefault));
        SetLevel(list, 1, style, string.Format(StringTable.GetString(1247234091), obj, valueOrDefault));
        SetLevel(list, 2, style, string.Format(StringTable.GetString(1247234084), obj, valueOrDefault));
        SetLevel(list, 3, style, string.Format(StringTable.GetString(1247234057), obj, valueOrDefault));
        SetLevel(list, 4, style, string.Format(StringTable.GetString(1247236082), obj, valueOrDefault));
        SetLevel(list, 5, style, string.Format(StringTable.GetString(1247236063), obj, valueOrDefault));
        SetLevel(list, 6, style, string.Format(StringTable.GetString(1247236024), obj, valueOrDefault));
        SetLevel(list, 7, style, string.Format(StringTable.GetString(1247235997), obj, valueOrDefault));
        SetLevel(list, 8, style, string.Format(StringTable.GetString(1247235958), obj, valueOrDefault));
    }

    /// <summary>
    /// Used by the layering methods, so these calls always write to a new override.
    /// </summary>
    private static void SetLevel(ZenbeMex.Lists.List list, int index, ZenbeMex.NumberStyle style, string format)
    {
        SetLevel(list, index, style, format, true);
    }

    /// <summary>
    /// With useOverride true, a new Item for the index is created, flagged HasOverride and appended
    /// to the list's level overrides, and the values go to that item's level. Each call appends
    /// another item, even for an index already present. With false, the list's existing level at
    /// that index is changed in place.
    /// </summary>
    private static void SetLevel(ZenbeMex.Lists.List list, int index, ZenbeMex.NumberStyle style, string format, bool useOverride)
    {
        ZenbeMex.Lists.ListLevel ll;

        if (useOverride)
        {
            Item item = new Item(list.Document, index);
            item.HasOverride = true;
            list.GetLevelOverrides().Add(item);
            ll = item.GetListLevel();
        }
        else
        {
            ll = list.ListLevels[index];
        }

        // All levels share the same fixed layout arguments: left alignment, three zeros, the
        // constant 12287 and no trailing character. Only index, style and format vary between
        // calls.
        ListLevelWriter.Apply(ll, index, style, format, ZenbeMex.Lists.ListLevelAlignment.Left, 0, 0, 0, 12287, ZenbeMex.Lists.ListTrailingCharacter.Nothing);
    }
}
