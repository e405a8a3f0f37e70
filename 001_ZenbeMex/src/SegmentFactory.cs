/// <summary>
/// Factory for curve points over BinaryFieldElement values. The constructor sets coefficients and
/// base coordinates from parsed table strings. Field elements are 17-word uint arrays. CreateBatch
/// packs the X and Y words of many points into one flat array, and the random helpers fill fresh
/// 17-word arrays. Only dimension 2 is accepted.
/// </summary>
internal sealed class SegmentFactory : FactoryBase2
{
    protected readonly BinaryCurvePoint layout;

    public SegmentFactory() : base(DefaultKey, true)
    {
        // Point with null coordinates, returned by Layout.
        layout = new BinaryCurvePoint((ExpressionContext)this, (FieldElement)null, (FieldElement)null);
        // Coefficients are wrapped as field elements through CreateKey, while baseX and baseY stay
        // BigNumber values.
        coefficientA = CreateKey(new BigNumber(1, NumberParser2.etry(StringTable2.Lookup(-2077937351))));
        coefficientB = CreateKey(new BigNumber(1, NumberParser2.etry(StringTable2.Lookup(-2077937311))));
        baseX = new BigNumber(1, NumberParser2.etry(StringTable2.Lookup(-2077937634)));
        baseY = BigNumber.axid;
        curveKind = 2;
    }

    /// <summary>
    /// As a static field it is set before the constructor passes it to the base.
    /// </summary>
    public static readonly BigNumber DefaultKey = BinaryFieldElement.amun;

    private static readonly FieldElement[] unitElements = new FieldElement[] { new BinaryFieldElement(BigNumber.axid) };

    protected override ExpressionContext CreateInstance()
    {
        // Each call builds a new, independently initialized factory.
        return new SegmentFactory();
    }

    public override bool SupportsDimension(int dimension)
    {
        if (dimension == 2)
        {
            return true;
        }

        return false;
    }

    public BigNumber GetDefaultKey()
    {
        return DefaultKey;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override Expression3 Layout()
    {
        return layout;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override int Length()
    {
        // Length comes from DefaultKey through axjc.
        return DefaultKey.axjc();
    }

    public override FieldElement CreateKey(BigNumber value)
    {
        return new BinaryFieldElement(value);
    }

    protected internal override Expression3 CreateLayout(FieldElement x, FieldElement y)
    {
        return new BinaryCurvePoint((ExpressionContext)this, x, y);
    }

    protected internal override Expression3 CreateLayoutWithChildren(FieldElement x, FieldElement y, FieldElement[] children)
    {
        return new BinaryCurvePoint((ExpressionContext)this, x, y, children);
    }

    public override BatchResult CreateBatch(Expression3[] points, int offset, int count)
    {
        // Two 17-word coordinates per point: count 3 needs 102 words, with point i's X at 34*i and
        // its Y at 34*i+17.
        uint[] values = new uint[count * 17 * 2];
        int position = 0;
        for (int i = 0; i < count; ++i)
        {
            Expression3 point = points[offset + i];
            // The casts require every point in the range to carry BinaryFieldElement coordinates.
            ArrayFactory.ahom(17, ((BinaryFieldElement)point.GetXUnchecked()).Words, 0, values, position);
            position += 17;
            ArrayFactory.ahom(17, ((BinaryFieldElement)point.GetYUnchecked()).Words, 0, values, position);
            position += 17;
        }

        return new MatrixBlock(this, values, count);
    }

    public override FieldElement CreateFromSource(RandomSource3 random)
    {
        uint[] values = ArrayFactory.ahoh(17);
        FieldElement6.Randomize(random, values);
        return new BinaryFieldElement(values);
    }

    public override FieldElement CreateFromSourceReversed(RandomSource3 random)
    {
        uint[] values = ArrayFactory.ahoh(17);
        // Differs from CreateFromSource only in calling RandomNonZero instead of Randomize.
        FieldElement6.RandomNonZero(random, values);
        return new BinaryFieldElement(values);
    }

    /// <summary>
    /// Holds the packed words and point count with the factory that produced them.
    /// </summary>
    private sealed class MatrixBlock : ItemListBase
    {
        private readonly SegmentFactory owner;
        private readonly uint[] values;
        private readonly int count;

        internal MatrixBlock(SegmentFactory owner, uint[] values, int count)
        {
            this.owner = owner;
            this.values = values;
            this.count = count;
        }
    }
}
