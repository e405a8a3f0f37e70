/// <summary>
/// Builds a field context from a fixed modulus and sets two coefficients, an order and a cofactor
/// of one from encoded pooled strings, with coordinate system 2. Its field elements are
/// ColorKindDescriptor values and its points are CurvePoint6, and CreateLayoutNode returns a new,
/// identical factory. CreateBuffer packs a run of points into a flat table of 32-bit words held by
/// a ColorBuffer.
/// </summary>
internal sealed class ColorLayoutFactory : Base
{
    public static readonly BigNumber2 Modulus = ColorKindDescriptor.Modulus;

    protected readonly CurvePoint6 owner;

    public ColorLayoutFactory() : base(Modulus)
    {
        // The owner point is made with null x and y and is handed out through Owner.
        owner = new CurvePoint6(this, (FieldElement2)null, (FieldElement2)null);
        coefficientA = CreateKind(new BigNumber2(1, ByteEncoder2.Decode(StringPool.Lookup(-188324543))));
        coefficientB = CreateKind(new BigNumber2(1, ByteEncoder2.Decode(StringPool.Lookup(-188324594))));
        order = new BigNumber2(1, ByteEncoder2.Decode(StringPool.Lookup(-188324476)));
        cofactor = BigNumber2.One;
        coordinateSystem = 2;
    }

    protected override FieldContext CreateLayoutNode()
    {
        return new ColorLayoutFactory();
    }

    /// <summary>
    /// State 2 is the only one accepted, the same value given to coordinateSystem in the
    /// constructor.
    /// </summary>
    public override bool IsValidState(int state)
    {
        return state == 2;
    }

    public BigNumber2 GetDefaultKind()
    {
        return Modulus;
    }

    public override IPoint Owner
    {
        get { return owner; }
    }

    public override int Dimension
    {
        // Dimension is the modulus bit length, computed on each read.
        get { return Modulus.GetBitLength(); }
    }

    public override FieldElement2 CreateKind(BigNumber2 value)
    {
        return new ColorKindDescriptor(value);
    }

    protected internal override IPoint CreateLayout(FieldElement2 x, FieldElement2 y, bool compressed)
    {
        return new CurvePoint6(this, x, y, compressed);
    }

    protected internal override IPoint CreateLayoutWithKinds(FieldElement2 x, FieldElement2 y, FieldElement2[] zs, bool compressed)
    {
        return new CurvePoint6(this, x, y, zs, compressed);
    }

    public override Buffers CreateBuffer(IPoint[] points, int offset, int length)
    {
        // Each point takes 16 words: 8 for the raw x and then 8 for the raw y. So 3 points give a
        // 48-word table, with point i starting at word 16*i.
        uint[] table = new uint[length * 8 * 2];
        int position = 0;
        for (int i = 0; i < length; i++)
        {
            IPoint point = points[offset + i];
            ArrayHelper2.Copy(((ColorKindDescriptor)point.GetRawX()).Values, 0, table, position);
            position += 8;
            ArrayHelper2.Copy(((ColorKindDescriptor)point.GetRawY()).Values, 0, table, position);
            position += 8;
        }
        return new ColorBuffer(this, table, length);
    }

    private sealed class ColorBuffer : DataSourceBase
    {
        private readonly ColorLayoutFactory owner;
        private readonly uint[] table;
        private readonly int size;

        internal ColorBuffer(ColorLayoutFactory owner, uint[] table, int size)
        {
            this.owner = owner;
            this.table = table;
            this.size = size;
        }
    }
}
