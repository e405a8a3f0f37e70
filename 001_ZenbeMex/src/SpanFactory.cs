/// <summary>
/// Builds field elements and points over BinaryFieldElement4 with fixed parameters. The constructor
/// sets two coefficients converted to field elements, a base x and y, a kind of 2, and a template
/// point with null coordinates, which GetInfinity returns. Points are created with this factory as
/// their owner. EncodeBatch packs the x and y words of a run of points into one uint array. The two
/// random methods differ only in the ModularArithmetic routine that fills the word array.
/// </summary>
internal sealed class SpanFactory : FactoryBase2
{
    /// <summary>
    /// Passed to the base constructor and also the source of GetFieldSize.
    /// </summary>
    public static readonly BigNumber DefaultKind = BinaryFieldElement4.FieldOrder;

    public SpanFactory() : base(DefaultKind, true)
    {
        Template = new ProjectivePoint2(this, null, null);
        // Each string from the table is parsed to bytes and read as a positive BigNumber (sign 1)
        // before conversion.
        coefficientA  = ToFieldElement(new BigNumber(1, NumberParser2.etry(StringTable2.Lookup(-2077921294))));
        coefficientB  = ToFieldElement(new BigNumber(1, NumberParser2.etry(StringTable2.Lookup(-2077921749))));
        baseX  = new BigNumber(1, NumberParser2.etry(StringTable2.Lookup(-2077921684)));
        baseY  = BigNumber.axid;
        curveKind = 2;
    }
    protected readonly ProjectivePoint2 Template;
    protected override ExpressionContext CreateSimilarCurve()
    {
        return new SpanFactory();
    }
    /// <summary>
    /// Returns true only when the argument is 2, the same value the constructor stores in
    /// curveKind.
    /// </summary>
    public override bool IsZero(int coordinateSystem)
    {
        if (coordinateSystem == 2)
        {
            return true;
        }

        return false;
    }
    public BigNumber GetDefaultKind()
    {
        return DefaultKind;
    }

   [System.Runtime.CompilerServices.SpecialName]
            public override Expression3 GetInfinity()
        {
            return Template;
        }

        [System.Runtime.CompilerServices.SpecialName]
            public override int GetFieldSize()
        {
            return DefaultKind.axjc();
        }

    public override FieldElement ToFieldElement(BigNumber value)
    {
        return new BinaryFieldElement4(value);
    }

    protected internal override Expression3 CreatePoint(FieldElement x, FieldElement y)
    {
        return new ProjectivePoint2(this, x, y);
    }

    protected internal override Expression3 CreateProjectivePoint(FieldElement x, FieldElement y, FieldElement[] zs)
    {
        return new ProjectivePoint2(this, x, y, zs);
    }
    public override BatchResult EncodeBatch(Expression3[] points, int offset, int length)
    {
        // Sixteen words per point: 8 for x, then 8 for y. Example: length 3 gives 48 words, and
        // point i starts at word 16 * i.
        uint[] XX = new uint[length * 8 * 2];
        int count = 0;
        for (int i = 0; i < length; ++i)
        {
            var point = points[offset + i];
            // The casts mean every coordinate must be a BinaryFieldElement4; any other element
            // type throws InvalidCastException.
            BigIntArithmetic.ebls(((BinaryFieldElement4)point.GetXUnchecked()).words, 0, XX, count);
            count += 8;
            BigIntArithmetic.ebls(((BinaryFieldElement4)point.GetYUnchecked()).words, 0, XX, count);
            count += 8;
        }
        // The count passed on is the number of points, not the number of words.
        return new PackedSpanData(this, XX, length);

    }

    public override FieldElement FromInteger(RandomSource3 random)
    {
        uint[] z = BigIntArithmetic.eblr();
        ModularArithmetic.FillRandomModP(random, z);
        return new BinaryFieldElement4(z);
    }

    public override FieldElement FromIntegerChecked(RandomSource3 random)
    {
        uint[] z = BigIntArithmetic.eblr();
        ModularArithmetic.FillRandomNonZero(random, z);
        return new BinaryFieldElement4(z);
    }

    private sealed class PackedSpanData : ItemListBase
    {
        private readonly SpanFactory curve;
        private readonly uint[] values;
        private readonly int count;

        internal PackedSpanData(SpanFactory curve, uint[] values, int count)
        {
            this.curve = curve;
            this.values = values;
            this.count = count;
        }
    }
}
