using System.Text;

/// <summary>
/// Mirrors the source so that row r maps to lastIndex - r and column c maps to lastPosition - c.
/// Both bounds are captured once, so later changes to the source are not seen. For example, a
/// source count of 9 gives a view count of 9, with row 0 reading row 8.
/// </summary>
internal sealed class OffsetView2 : IReaderSource
{
    private readonly IReaderSource source;
    private readonly int lastIndex;
    private readonly int lastPosition;

    internal OffsetView2(IReaderSource source)
    {
        this.source = source;
        this.lastIndex = this.source.GetCount() - 1;
        this.lastPosition = this.source.GetPosition() - 1;
    }

    public int GetCount()
    {
        return (this.lastIndex + 1);
    }

    public int GetPosition()
    {
        return (this.lastPosition + 1);
    }

    public int SetCount(int index)
    {
        return this.source.SetCount((this.lastIndex - index));
    }

    public IValueArray GetReader(int index)
    {
        // Readers are wrapped in ReversedArray, but writers at 391 are returned unwrapped.
        return new ReversedArray(this.source.GetReader((this.lastIndex - index)));
    }

    public ArrayLayout GetWriter(int index)
    {
        return this.source.GetWriter((this.lastIndex - index));
    }

    /// <summary>
    /// Equal only to another OffsetView2 whose source is equal.
    /// </summary>
    public bool Equals(IReaderSource other)
    {
        if (other is OffsetView2)
        {
            return this.source.Equals(((OffsetView2) other).source);
        }
        return false;
    }

    public bool ReadInto(int row, int column, Cell2 cell)
    {
        return this.source.ReadInto((this.lastIndex - row), (this.lastPosition - column), cell);
    }

    public Cell2 ReadAt(int row, int column)
    {
        return this.source.ReadAt((this.lastIndex - row), (this.lastPosition - column));
    }

    public Expression2 ReadWith(int row, int column, EvalContext2 context)
    {
        return this.source.ReadWith((this.lastIndex - row), (this.lastPosition - column), context);
    }

    public object ReadValue(int row, int column, EvalContext context)
    {
        return this.source.ReadValue((this.lastIndex - row), (this.lastPosition - column), context);
    }

    public void ReadText(int row, int column, StringBuilder builder, FormatOptions2 options)
    {
        this.source.ReadText((this.lastIndex - row), (this.lastPosition - column), builder, options);
    }
}
