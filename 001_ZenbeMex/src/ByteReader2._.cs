/// <summary>
/// An ordered item that carries a byte array. CompareTiebreak orders it against other byte-based
/// items. ApplyStyle writes the primary order and dota, then the array length, then the raw bytes,
/// and GetStyleIndex returns the size BinaryWriter2.SizeOf2 gives for dota and that length.
/// </summary>
internal sealed class ByteReader2 : OrderedItem
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal readonly byte[] Bytes;

    internal ByteReader2(int primaryOrder, int secondaryOrder, byte[] bytes) : base(primaryOrder, secondaryOrder)
    {
        this.Bytes = bytes;
    }

    protected internal override int CompareTiebreak(OrderedItem other)
    {
        // A ByteSortKey does the comparison itself, and the result is negated so both directions
        // agree; any other type that is not ByteReader2 throws. Shorter arrays sort first, and
        // equal lengths compare byte by byte as unsigned values: {1,2} against {1,2,0} gives -1,
        // and {5} against {3} gives 2.
        if (other is ByteSortKey sortKey)
            return -sortKey.CompareTiebreak((OrderedItem)this);
        ByteReader2 reader = other as ByteReader2;
        if (reader == null)
            throw new System.InvalidOperationException();
        int length = this.Bytes.Length;
        if (length != reader.Bytes.Length)
            return length - reader.Bytes.Length;
        for (int index = 0; index < length; ++index)
        {
            byte num1 = this.Bytes[index];
            byte num2 = reader.Bytes[index];
            if ((int)num1 != (int)num2)
                return (int)num1 - (int)num2;
        }
        return 0;
    }

    public override void ApplyStyle(BinaryWriter2 writer)
    {
        writer.bbcz(this.PrimaryOrder, this.dota);
        writer.bbcz(this.Bytes.Length);
        writer.Write(this.Bytes, 0, this.Bytes.Length);
    }

    public override int GetStyleIndex()
    {
        return BinaryWriter2.SizeOf2(this.dota, this.Bytes.Length);
    }
}
