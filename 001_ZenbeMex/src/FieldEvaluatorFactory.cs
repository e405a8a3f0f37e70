/*
 * Computes integer values for table cells and columns by picking a ValueSource for the requested
 * kind and returning its result. Two static helpers go with it: Compare tests two integers under a
 * comparison operator, and ParseInt turns text into an integer through an ordered series of format
 * checks.
 */
using System;
using ZenbeMex.XAttr;

internal sealed class FieldEvaluatorFactory
{
    public FieldEvaluatorFactory(ContextSource source)
    {
        context = source;
    }

    public int Evaluate(FlagSet14 kind, FlagSet15 flags, TableGridData grid, ColumnItem column, FootnoteElement footnote)
    {
        return CreateValueSource(kind, flags, grid, column, footnote).GetResult();
    }

    /// <summary>
    /// Each of the seven table kinds takes a fresh context from the ContextSource, together with
    /// the column and grid. ValueKind instead uses the flags and footnote and ignores the grid. Any
    /// other kind throws InvalidOperationException.
    /// </summary>
    private ValueSource CreateValueSource(FlagSet14 kind, FlagSet15 flags, TableGridData grid, ColumnItem column, FootnoteElement footnote)
    {
        switch (kind)
        {
        case FlagSet14.Position:
            return new PositionValue(context.GetContext(), column, grid);
        case FlagSet14.Minimum:
            return new ItemSet(context.GetContext(), column, grid);
        case FlagSet14.SpanLength:
            return new IndexSpan(context.GetContext(), column, grid);
        case FlagSet14.Count:
            return new CountValue(context.GetContext(), column, grid);
        case FlagSet14.Width:
            return new WidthResolver(context.GetContext(), column, grid);
        case FlagSet14.Index:
            return new IndexValue(context.GetContext(), column, grid);
        case FlagSet14.Height:
            return new HeightValue(context.GetContext(), column, grid);
        case FlagSet14.ValueKind:
            return new ValueKindConverter(flags, footnote);
        default:
            throw new InvalidOperationException(StringTable2.Lookup(-2076759918));
        }
    }

    /// <summary>
    /// The operator decides the test. For example, GreaterThan with left 3 and right 2 returns
    /// true, and LessThanOrEqual with the same values returns false. An operator outside the six
    /// throws.
    /// </summary>
    public static bool Compare(FlagSet16 op, int left, int right)
    {
        switch (op)
        {
        case FlagSet16.Equal:
            return left == right;
        case FlagSet16.NotEqual:
            return left != right;
        case FlagSet16.GreaterThan:
            return left > right;
        case FlagSet16.GreaterThanOrEqual:
            return left >= right;
        case FlagSet16.LessThan:
            return left < right;
        case FlagSet16.LessThanOrEqual:
            return left <= right;
        default:
            throw new InvalidOperationException(StringTable2.Lookup(-2076759886));
        }
    }

    /// <summary>
    /// The checks run in order and the first match wins. Plain integers are tried first, then
    /// keywords, then flag sets 09 through 13. So text that passes several checks is read by the
    /// earliest one. Text that matches none throws InvalidOperationException.
    /// </summary>
    public static int ParseInt(string text)
    {
        if (NumberFormatter3.IsInteger(text))
            return NumberFormatter3.ParseInteger(text);
        if (NumberFormatter3.IsKeyword(text))
            return ValueSource.KeywordToInteger(NumberFormatter3.ParseKeyword(text));
        if (FlagSetConverter.HasFlagSet09(text))
            return (int)FlagSetConverter.ParseFlagSet09(text);
        if (FlagSetConverter.HasFlagSet10(text))
            return (int)FlagSetConverter.ParseFlagSet10(text);
        if (FlagSetConverter.HasFlagSet11(text))
            return (int)FlagSetConverter.ParseFlagSet11(text);
        if (FlagSetConverter.HasFlagSet12(text))
            return (int)FlagSetConverter.ParseFlagSet12(text);
        if (FlagSetConverter.HasFlagSet13(text))
            return (int)FlagSetConverter.ParseFlagSet13(text);
        throw new InvalidOperationException(StringTable2.Lookup(-2076759850));
    }

    [LinkAttribute]
    private readonly ContextSource context;
}
