/// <summary>
/// Holds an int array of a given length under a block number, on top of ArrayBase, and renders it
/// as text. Create picks the concrete subclass from the shape. ToString gives a one-line summary,
/// and Dump lists the values ten per row. Both read the element count from the inherited enoh field
/// rather than Values.Length.
/// </summary>
internal abstract class DataBlock2 : ArrayBase
{
    protected internal DataBlock2(int length, int blockId) : base(null, length)
    {
        this.Values = new int[length];
        this.BlockId = blockId;
    }

    protected internal DataBlock2(ArrayShape shape, int length, int blockId) : base(shape, length)
    {
        this.BlockId = blockId;
        this.Values = new int[length];
    }

    public override string ToString()
    {
        System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder(StringTable.cgza(1247433038));
        stringBuilder.Append(StringTable.cgza(1247433132) + this.BlockId.ToString());
        stringBuilder.Append(StringTable.cgza(1247433112) + this.enoh.ToString());
        return stringBuilder.Append(']').ToString();
    }

    public virtual string Dump()
    {
        int columns = 10;
        System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder(StringTable.cgza(1247433008) + ArrayBase.enof);
        stringBuilder.Append(StringTable.cgza(1247433072) + this.BlockId.ToString() + ArrayBase.enof);
        int row = 0;
        int offset;
        // Writes each full row of ten after its starting offset, and enoh above Values.Length
        // makes indexing throw. Example: enoh 23 prints offsets 0 and 10 here, then offset 20
        // below with three values.
        while (row < this.enoh / columns)
        {
            offset = row * columns;
            stringBuilder.Append(StringTable.cgza(1247433060) + offset.ToString() + StringTable.cgza(1247433041));
            for (int i = 0; i < columns; i++)
            {
                stringBuilder.Append(this.Values[columns * row + i].ToString() + StringTable.cgza(1247032340));
            }
            stringBuilder.Append(ArrayBase.enof);
            row++;
        }
        // The remainder row is always begun, so a multiple of ten ends with a bare offset prefix.
        offset = row * columns;
        stringBuilder.Append(StringTable.cgza(1247433060) + offset.ToString() + StringTable.cgza(1247433041));
        for (int i = 0; i < this.enoh % columns; i++)
        {
            stringBuilder.Append(this.Values[columns * row + i].ToString() + StringTable.cgza(1247032340));
        }
        stringBuilder.Append(ArrayBase.enof + ArrayBase.enof);
        return stringBuilder.ToString();
    }

    public static DataBlock2 Create(ArrayShape shape, int length, int blockId)
    {
        // shape is dereferenced, so it must be non-null. An amrr of 1 chooses OneDimensionalArray;
        // anything else chooses MultiDimensionalArray.
        if (shape.amrr == 1U)
        {
            return new OneDimensionalArray(shape, length, blockId);
        }
        return new MultiDimensionalArray(shape, length, blockId);
    }

    public int GetValue(int index)
    {
        return this.Values[index];
    }

    protected internal int BlockId;

    public int[] Values;
}
