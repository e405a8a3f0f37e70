/// <summary>
/// Defines a curve over the binary field of degree 409 by passing the field parameters to the base
/// and setting a, b, the order, the cofactor and the coordinate system. Points are RationalFraction
/// instances made by CreatePair and CreateGroup from BinaryFieldElement coordinates, and Pack
/// flattens a run of points into one word array.
/// </summary>
sealed class ChartFormat : BlockCipherBase
{
    protected readonly RationalFraction holder;

    private static readonly FieldElement2[] defaultElements = new FieldElement2[1]
    {
        new BinaryFieldElement(BigNumber2.Zero)
    };

    /// <summary>
    /// Field degree 409 with middle term 87: the reduction polynomial is x^409 + x^87 + 1, and a =
    /// 1 with cofactor 2.
    /// </summary>
    public ChartFormat()
        : base(409, 87, 0, 0)
    {
        // Point with null coordinates, returned by Surface.
        holder = new RationalFraction(this, null, null);
        curveA = CreateItem(BigNumber2.One);
        // b and the order are built from decoded pooled data rather than written out here.
        curveB = CreateItem(new BigNumber2(1, ByteEncoder2.Decode(StringPool.Lookup(-188332022))));
        order = new BigNumber2(1, ByteEncoder2.Decode(StringPool.Lookup(-188331160)));
        cofactor = new BigNumber2(1, new byte[] { 2 });
        // Coordinate system 6 is the only code IsValidState accepts.
        coordinateSystem = 6;
    }

    protected override FieldContext CreateInstance()
    {
        return new ChartFormat();
    }

    public override bool IsValidState(int iRecordCode)
    {
        return iRecordCode == 6;
    }

    public override IPoint Surface()
    {
        return holder;
    }

    /// <summary>
    /// TypeCode, GetCode and GetRowCount repeat the 409 and 87 passed to the base constructor.
    /// </summary>
    public override int TypeCode()
    {
        return 409;
    }

    public override FieldElement2 CreateItem(BigNumber2 value)
    {
        return new BinaryFieldElement(value);
    }

    protected internal override IPoint CreatePair(FieldElement2 fdwFirstColumn, FieldElement2 fdwLastColumn, bool bReadOnly)
    {
        return new RationalFraction(this, fdwFirstColumn, fdwLastColumn, bReadOnly);
    }

    protected internal override IPoint CreateGroup(FieldElement2 fdwFirstColumn, FieldElement2 fdwLastColumn, FieldElement2[] dataTypes, bool bReadOnly)
    {
        return new RationalFraction(this, fdwFirstColumn, fdwLastColumn, dataTypes, bReadOnly);
    }

    public override bool IsEmpty()
    {
        return false;
    }

    public int GetCode()
    {
        return 409;
    }

    public bool IsEnabled()
    {
        return true;
    }

    public int GetRowCount()
    {
        return 87;
    }

    public int GetOffsetX()
    {
        return 0;
    }

    public int GetOffsetY()
    {
        return 0;
    }

    /// <summary>
    /// Each point takes 14 words, 7 for X then 7 for Y (7 * 64 = 448 bits holds 409). For 3 points
    /// the array has 42 words, with point i at offsets 14i and 14i + 7. Coordinates must be
    /// BinaryFieldElement, or the casts throw.
    /// </summary>
    public override Buffers Pack(IPoint[] rec, int iStart, int iReplaceCount)
    {
        ulong[] packed = new ulong[iReplaceCount * 7 * 2];
        int offset = 0;
        for (int i = 0; i < iReplaceCount; i++)
        {
            IPoint point = rec[iStart + i];
            LongArrayHelper.Copy(((BinaryFieldElement)point.GetX()).Words, 0, packed, offset);
            offset += 7;
            LongArrayHelper.Copy(((BinaryFieldElement)point.GetY()).Words, 0, packed, offset);
            offset += 7;
        }

        return new PackedData(this, packed, iReplaceCount);
    }

    /// <summary>
    /// Holds the packed words together with their owning curve and the number of points they hold.
    /// </summary>
    private sealed class PackedData : DataSourceBase
    {
        private readonly ChartFormat owner;

        private readonly ulong[] data;

        private readonly int count;

        internal PackedData(ChartFormat owner, ulong[] data, int count)
        {
            this.owner = owner;
            this.data = data;
            this.count = count;
        }
    }
}
