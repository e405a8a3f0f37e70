/// <summary>
/// Converts table and cell enums to and from their string forms, pairing each parse method with a
/// format method over the same StringTable2 lookups. Parsing compares exact strings and falls back
/// to a default for anything unmatched, including null. Formatting returns an empty string for enum
/// values it does not list. Table alignment and height rule each accept two spellings for one
/// value, and a flag or argument chooses which form is written.
/// </summary>
internal sealed class TableEnumConverter
{
    public TableEnumConverter()
        : base()
    {

    }


    internal static ZenbeMex.Tables.TableAlignment ParseTableAlignment(string value, ParseState3 state)
    {
        if (value == StringTable2.Lookup(-2076939395))
        {
            return ZenbeMex.Tables.TableAlignment.Left;
        }

        if (value == StringTable2.Lookup(-2077014167))
        {
            // The alternate left form is accepted but recorded on state, so state must be non-null
            // when this form matches.
            state.FlagStrictValue();

            return ZenbeMex.Tables.TableAlignment.Left;
        }

        if (value == StringTable2.Lookup(-2076873741))
        {
            return ZenbeMex.Tables.TableAlignment.Center;
        }

        if (value == StringTable2.Lookup(-2076799633))
        {
            return ZenbeMex.Tables.TableAlignment.Right;
        }

        if (value == StringTable2.Lookup(-2076934422))
        {
            state.FlagStrictValue();

            return ZenbeMex.Tables.TableAlignment.Right;
        }

        // Unmatched input, null included, reads as Left.
        return ZenbeMex.Tables.TableAlignment.Left;
    }


    /// <summary>
    /// The alternate spellings are written only when strictAllowed is true and mode is Strict.
    /// Center has a single form.
    /// </summary>
    internal static string FormatTableAlignment(ZenbeMex.Tables.TableAlignment alignment, bool strictAllowed, CompatMode mode)
    {
        bool useStrict = (strictAllowed && mode == CompatMode.Strict);

        switch (alignment)
        {
            case ZenbeMex.Tables.TableAlignment.Left:
                return useStrict ? StringTable2.Lookup(-2077014167) : StringTable2.Lookup(-2076939395);
            case ZenbeMex.Tables.TableAlignment.Center:
                return StringTable2.Lookup(-2076873741);
            case ZenbeMex.Tables.TableAlignment.Right:
                return useStrict ? StringTable2.Lookup(-2076934422) : StringTable2.Lookup(-2076799633);
        }

        return string.Empty;
    }


    internal static ZenbeMex.HeightRule ParseHeightRule(string value)
    {
        if (value == StringTable2.Lookup(-2076768867))
        {
            return ZenbeMex.HeightRule.Auto;
        }

        if (value == StringTable2.Lookup(-2076770011))
        {
            return ZenbeMex.HeightRule.Exactly;
        }

        // Either spelling parses to AtLeast; unlike table alignment, neither is flagged on a parse
        // state.
        if (value == StringTable2.Lookup(-2076272167) || value == StringTable2.Lookup(-2076261892))
        {
            return ZenbeMex.HeightRule.AtLeast;
        }

        return ZenbeMex.HeightRule.Auto;
    }


    /// <summary>
    /// isStrict chooses between the two AtLeast spellings; Auto and Exactly have one form each.
    /// </summary>
    internal static string FormatHeightRule(ZenbeMex.HeightRule rule, bool isStrict)
    {
        switch (rule)
        {
            case ZenbeMex.HeightRule.Auto:
                return StringTable2.Lookup(-2076768867);
            case ZenbeMex.HeightRule.Exactly:
                return StringTable2.Lookup(-2076770011);
            case ZenbeMex.HeightRule.AtLeast:
                return isStrict ? StringTable2.Lookup(-2076272167) : StringTable2.Lookup(-2076261892);
        }

        return string.Empty;
    }


    /// <summary>
    /// Anything unmatched parses to None, including the empty string FormatCellMerge writes for
    /// None.
    /// </summary>
    internal static ZenbeMex.Tables.CellMerge ParseCellMerge(string value)
    {
        if (value == StringTable2.Lookup(-2076255262))
        {
            return ZenbeMex.Tables.CellMerge.Previous;
        }

        if (value == StringTable2.Lookup(-2076255248))
        {
            return ZenbeMex.Tables.CellMerge.First;
        }

        return ZenbeMex.Tables.CellMerge.None;
    }


    internal static string FormatCellMerge(ZenbeMex.Tables.CellMerge merge)
    {
        switch (merge)
        {
            case ZenbeMex.Tables.CellMerge.First:
                return StringTable2.Lookup(-2076255248);
            case ZenbeMex.Tables.CellMerge.Previous:
                return StringTable2.Lookup(-2076255262);
        }

        return string.Empty;
    }


    /// <summary>
    /// Shares its center lookup with table alignment; unmatched input reads as Top.
    /// </summary>
    internal static ZenbeMex.Tables.CellVerticalAlignment ParseCellVerticalAlignment(string value)
    {
        if (value == StringTable2.Lookup(-2076939414))
        {
            return ZenbeMex.Tables.CellVerticalAlignment.Top;
        }

        if (value == StringTable2.Lookup(-2076873741))
        {
            return ZenbeMex.Tables.CellVerticalAlignment.Center;
        }

        if (value == StringTable2.Lookup(-2076799589))
        {
            return ZenbeMex.Tables.CellVerticalAlignment.Bottom;
        }

        return ZenbeMex.Tables.CellVerticalAlignment.Top;
    }


    /// <summary>
    /// Each of the three listed alignments round-trips through ParseCellVerticalAlignment; any
    /// other enum value gives an empty string.
    /// </summary>
    internal static string FormatCellVerticalAlignment(ZenbeMex.Tables.CellVerticalAlignment alignment)
    {
        switch (alignment)
        {
            case ZenbeMex.Tables.CellVerticalAlignment.Top:
                return StringTable2.Lookup(-2076939414);
            case ZenbeMex.Tables.CellVerticalAlignment.Center:
                return StringTable2.Lookup(-2076873741);
            case ZenbeMex.Tables.CellVerticalAlignment.Bottom:
                return StringTable2.Lookup(-2076799589);
        }

        return string.Empty;
    }
}
