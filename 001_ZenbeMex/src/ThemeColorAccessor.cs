/*
 * Wraps a QueryBase and reads each value through its awmo() result on every call. The struct holds
 * only this reference, and the field is hidden from the debugger's variable view.
 */
using System.Diagnostics;

internal struct ThemeColorAccessor
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly QueryBase source;

    public ThemeColorAccessor(QueryBase source)
    {
        this.source = source;
    }

    public ExpressionNode GetPrimaryColor()
    {
        return source.awmo().dung();
    }

    public ExpressionNode GetSecondaryColor()
    {
        return source.awmo().dune();
    }

    /// <summary>
    /// This goes one step deeper than the colour getters, through dunc() and then dbxk().
    /// </summary>
    public BigNumber2 GetFontScheme()
    {
        return source.awmo().dunc().dbxk();
    }

    public QueryBase GetSource()
    {
        return source;
    }
}
