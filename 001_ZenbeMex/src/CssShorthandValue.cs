/// <summary>
/// Holds one of two things: a flat list gathered from up to four optional values and a pair, or a
/// function value named by a string-table entry that wraps the given arguments.
/// </summary>
internal sealed class CssShorthandValue : CssValueHolder
{
    internal CssShorthandValue(CssValue first, CssValue second, CssValue third, CssValue fourth, CssValuePair pair)
        : base(CollectValues(first, second, third, fourth, pair))
    {
    }

    internal CssShorthandValue(CssValueList arguments)
        : base(new CssFunction(StringTable.Get(-612478369), arguments))
    {
    }

    /// <summary>
    /// Null values are skipped and the order of the rest is kept. A non-null pair adds its first
    /// value and then its second. Example: first null, second A and pair (B, C) give [A, B, C].
    /// </summary>
    private static CssValueList CollectValues(CssValue first, CssValue second, CssValue third, CssValue fourth, CssValuePair pair)
    {
        CssValueList values = new CssValueList();
        if (first != null)
        {
            values.Add(first);
        }
        if (second != null)
        {
            values.Add(second);
        }
        if (third != null)
        {
            values.Add(third);
        }
        if (fourth != null)
        {
            values.Add(fourth);
        }
        if (pair != null)
        {
            values.Add(pair.GetFirst());
            values.Add(pair.GetSecond());
        }
        return values;
    }
}
