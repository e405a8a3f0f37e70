/// <summary>
/// Defines an elliptic curve of Koblitz type over a binary field of size 409, with a = 0, b = 1,
/// cofactor 4 and an order parsed from a pooled string. Field elements are BinaryFieldElement and
/// points are CurvePoint5. The point with null coordinates is the infinity point, multiplication
/// uses KoblitzMultiplier, and only coordinate system 6 is supported. CreateLookupTable packs point
/// coordinates into one word array, which TableEnumerator wraps.
/// </summary>
internal sealed class TableGlyphSet : BlockCipherBase
{
    protected readonly CurvePoint5 Root;
    /// <summary>
    /// The base arguments 409, 87, 0 and 0 match the values returned by GetCode, GetSize,
    /// GetOffsetX and GetOffsetY.
    /// </summary>
    public TableGlyphSet() : base(409, 87, 0, 0)
    {
        this.Root = new CurvePoint5(this, null, null);
        this.curveA = this.FromBigNumber(BigNumber2.Zero);
        this.curveB = this.FromBigNumber(BigNumber2.One);
        this.order = new BigNumber2(1, ByteEncoder2.Decode(StringPool.Lookup(-188331736)));
        this.cofactor = BigNumber2.ValueOf(4L);
        this.coordinateSystem = 6;
    }
    private static readonly FieldElement2[] defaultElements = new FieldElement2[] { new BinaryFieldElement(BigNumber2.One) };
    protected override FieldContext CloneCurve()
    {
        return new TableGlyphSet();
    }
    public override bool SupportsCoordinateSystem(int coordinateSystem)
    {
        return coordinateSystem == 6;
    }
    protected override IProviderFactory CreateDefaultMultiplier()
    {
        return new KoblitzMultiplier();
    }
    public override IPoint Infinity
    {
        get
        {
            return this.Root;
        }
    }
    public override int FieldSize
    {
        get
        {
            return 409;
        }
    }
    public override FieldElement2 FromBigNumber(BigNumber2 value)
    {
        return new BinaryFieldElement(value);
    }
    protected internal override IPoint CreateRawPoint(FieldElement2 x, FieldElement2 y, bool compressed)
    {
        return new CurvePoint5(this, x, y, compressed);
    }
    protected internal override IPoint CreateRawPoint(FieldElement2 x, FieldElement2 y, FieldElement2[] zs, bool compressed)
    {
        return new CurvePoint5(this, x, y, zs, compressed);
    }
    public override bool IsKoblitz
    {
        get
        {
            return true;
        }
    }
    public int GetCode()
    {
        return 409;
    }
    public bool IsEnabled()
    {
        return true;
    }
    public int GetSize()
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
    public override Buffers CreateLookupTable(IPoint[] points, int offset, int length)
    {
        // 409 bits fit in seven 64-bit words (448 bits), so each point takes 14 words: x first,
        // then y. For a length of 3, the table holds 42 words.
        ulong[] table = new ulong[length * 7 * 2];
        int position = 0;
        for (int i = 0; i < length; i++)
        {
            // Points are read from offset onward. Their raw coordinates must be
            // BinaryFieldElement, or the cast throws.
            IPoint point = points[offset + i];
            WordArrays.Copy(((BinaryFieldElement)point.GetRawX()).words, 0, table, position);
            position += 7;
            WordArrays.Copy(((BinaryFieldElement)point.GetRawY()).words, 0, table, position);
            position += 7;
        }
        return new TableGlyphSet.TableEnumerator(this, table, length);
    }
    private sealed class TableEnumerator : DataSourceBase
    {
        private readonly TableGlyphSet owner;
        private readonly ulong[] table;
        private readonly int count;
        /// <summary>
        /// Holds the packed words and the number of points they represent, each point taking 14
        /// words in the order written.
        /// </summary>
        internal TableEnumerator(TableGlyphSet owner, ulong[] table, int count)
        {
            this.owner = owner;
            this.table = table;
            this.count = count;
        }
    }
}
