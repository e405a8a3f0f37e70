/*
 * Converts the four GridAlign values to and from keyword strings held in StringTable. Each member
 * uses the same key in both directions, so ToString output parses back to the same value. Both
 * methods throw for unmatched input rather than reporting failure, and each uses a different
 * message key for that error.
 */
using System;
using Aspose.Css;
using Aspose.Css.Model.Type;

/// <summary>
/// GridAlign enum conversion class.
/// </summary>
internal sealed class GridAlignConverter : EnumConverterBase<GridAlign>
{
    public GridAlignConverter() { }

    public override string ToString(GridAlign value)
    {
        switch (value)
        {
            case GridAlign.Start:
                {
                    return StringTable.GetString(1522940283);
                }
            case GridAlign.End:
                {
                    return StringTable.GetString(1522940271);
                }
            case GridAlign.Center:
                {
                    return StringTable.GetString(1522928372);
                }
            case GridAlign.Stretch:
                {
                    return StringTable.GetString(1522928320);
                }
            // Any GridAlign value outside Start, End, Center and Stretch throws.
            default:
                {
                    throw new System.ArgumentException(StringTable.GetString(1522930929));
                }
        }
    }

    public override bool TryParse(string text, out GridAlign result)
    {
        // Null text throws when it is lowercased. The comparison is made against the lowercased
        // input, so only table strings that equal their own lowercase form can match.
        switch (text.ToLower())
        {
            case var @case when @case == StringTable.GetString(1522940283):
                {
                    result = GridAlign.Start;
                    return true;
                }
            case var case1 when case1 == StringTable.GetString(1522940271):
                {
                    result = GridAlign.End;
                    return true;
                }
            case var case2 when case2 == StringTable.GetString(1522928372):
                {
                    result = GridAlign.Center;
                    return true;
                }
            case var case3 when case3 == StringTable.GetString(1522928320):
                {
                    result = GridAlign.Stretch;
                    return true;
                }
            // Unknown text throws here instead of returning false, so callers can never see a
            // false result from this method.
            default:
                {
                    throw new System.ArgumentException(StringTable.GetString(1522928160));
                }
        }
    }
}
