/// <summary>
/// An exception-derived record of a label with start and end indexes, tied to an index provider.
/// </summary>
internal sealed class LabeledSpan : ImageLoadException
{
    public string Label;
    public int StartIndex;
    public int EndIndex;
    public LabeledSpan()
    {
    }
    public LabeledSpan(string a, int b, int c, IIndexProvider g) : base(g)
    {
        this.Label = a;
        this.StartIndex = b;
        this.EndIndex = c;
    }
    public override string ToString()
    {
        // With a grid index as context, the error code prints as the character with that code, so
        // 65 shows as A; otherwise it prints as a number.
        if (this.context is IGridIndex)
        {
            return string.Concat(new string[]{StringTable.GetString(1522928943), ((char)this.ComputeErrorCode()).ToString(), StringTable.GetString(1522928898), this.Label, StringTable.GetString(1522930427)});
        }
        return StringTable.GetString(1522929140) + this.ComputeErrorCode().ToString() + StringTable.GetString(1522929128) + this.Label + StringTable.GetString(1522930427);
    }
}
