/// <summary>
/// Abstract cursor that keeps a lower and an upper bound into a CursorContext, derived from index
/// limits or from explicit values given at construction. Subclasses supply positioning and
/// SyncToSource, and ResetBounds recomputes both bounds from the source and can then move the
/// cursor.
/// </summary>
internal abstract class Cursor2:Cursor
{
    protected readonly int minIndex;

    protected readonly int maxIndex;

    [TrackedAttribute]
    protected CursorContext source;

    protected int lowerBound;

    protected int upperBound;

    public abstract int Position();

    public abstract void Position(int i);

    public abstract void Limit(int k);

    public abstract void Limit();

    protected abstract void SyncToSource(int i);

    internal Cursor2(CursorContext symVT, int fromIndex, int fromSymbol, int toIndex, int toSymbol)
    {
        source = symVT;
        minIndex = fromIndex;
        maxIndex = toIndex;
        // A negative symbol is replaced by source.mwt(-1, ...), with false for the lower bound and
        // true for the upper.
        lowerBound = ((fromSymbol < 0) ? symVT.mwt(-1, false) : fromSymbol);
        upperBound = ((toSymbol < 0) ? symVT.mwt(-1, true) : toSymbol);
    }

    public virtual void ResetBounds(int a, int b)
    {
        if (this.minIndex < 0)
        {
            this.lowerBound = this.source.mwt(-1, false);
        }
        else
        {
            this.lowerBound = this.source.mwu(this.minIndex, this.lowerBound);
            if (this.lowerBound < 0)
            {
                // A negative result r becomes -r-1, so -3 gives 2; the upper bound instead passes
                // -r-1 to mwt.
                this.lowerBound = -this.lowerBound - 1;
            }
        }
        if (this.maxIndex < 0)
        {
            this.upperBound = this.source.mwt(-1, true);
        }
        else
        {
            this.upperBound = this.source.mwu(this.maxIndex, this.upperBound);
            if (this.upperBound < 0)
            {
                this.upperBound = this.source.mwt(-this.upperBound - 1, true);
            }
        }
        // Only a nonnegative a moves the cursor, via SyncToSource.
        if (a > -1)
        {
            this.SyncToSource(this.source.mwt(a, b));
        }
    }
}
