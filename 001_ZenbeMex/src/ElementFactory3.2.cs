/// <summary>
/// Creates prime-field elements, points and flattened coordinate tables for one fixed setup over
/// the modulus PrimeFieldElement.Modulus. The constructor decodes two coefficients and a base x
/// value from hexadecimal table entries and fixes base y at one. Every element it hands out is a
/// PrimeFieldElement, and every point is a PrimePoint bound to this factory. CreateSimilarCurve
/// returns a fresh instance built the same way.
/// </summary>
internal sealed class ElementFactory3 : FactoryBase2
{
    protected readonly PrimePoint pointBuilder;

    /// <summary>
    /// The base call reads the static fieldOrder declared below. The static initialiser has run by
    /// the time the constructor reads the field, so the value is already set.
    /// </summary>
    public ElementFactory3() : base(fieldOrder, true)
    {
        // A point with null x and y. GetInfinity returns this same instance on every call.
        pointBuilder = new PrimePoint(this, (FieldElement)null, (FieldElement)null);
        coefficientA = ToFieldElement(new BigNumber(1, NumberParser2.DecodeHex(StringTable2.Lookup(-2077935352))));
        coefficientB = ToFieldElement(new BigNumber(1, NumberParser2.DecodeHex(StringTable2.Lookup(-2077935287))));
        baseX = new BigNumber(1, NumberParser2.DecodeHex(StringTable2.Lookup(-2077935222)));
        baseY = BigNumber.One;
        curveKind = 2;
    }

    public static readonly BigNumber fieldOrder = PrimeFieldElement.Modulus;

    private static readonly FieldElement[] affineZs = new FieldElement[] { new PrimeFieldElement(BigNumber.One) };

    protected override ExpressionContext CreateSimilarCurve()
    {
        return new ElementFactory3();
    }

    /// <summary>
    /// Returns true for coordinate system 2 and false for every other value.
    /// </summary>
    public override bool IsZero(int coordinateSystem)
    {
        if (coordinateSystem == 2)
        {
            return true;
        }

        return false;
    }

    public BigNumber GetFieldOrder()
    {
        return fieldOrder;
    }

    public override Expression3 GetInfinity()
    {
        return pointBuilder;
    }

    public override int GetFieldSize()
    {
        return fieldOrder.BitLength();
    }

    public override FieldElement ToFieldElement(BigNumber value)
    {
        return new PrimeFieldElement(value);
    }

    protected internal override Expression3 CreatePoint(FieldElement x, FieldElement y)
    {
        return new PrimePoint(this, x, y);
    }

    protected internal override Expression3 CreateProjectivePoint(FieldElement x, FieldElement y, FieldElement[] zs)
    {
        return new PrimePoint(this, x, y, zs);
    }

    public override BatchResult EncodeBatch(Expression3[] points, int offset, int length)
    {
        // Each point takes 14 words, 7 for x and then 7 for y, so point i starts at 14 * i. For
        // example, length 3 gives a 42-word table.
        uint[] table = new uint[length * 7 * 2];
        int position = 0;
        for (int i = 0; i < length; i++)
        {
            Expression3 point = points[offset + i];
            // The coordinates are cast to PrimeFieldElement, so a point whose coordinates are
            // another element type throws InvalidCastException.
            LimbArray.Copy(((PrimeFieldElement)point.GetXUnchecked()).Limbs, 0, table, position);
            position += 7;
            LimbArray.Copy(((PrimeFieldElement)point.GetYUnchecked()).Limbs, 0, table, position);
            position += 7;
        }

        return new PrecomputedTable(this, table, length);
    }

    /// <summary>
    /// Fills a new limb array from the random source. FromIntegerChecked differs only in calling
    /// FillRandomNonZero.
    /// </summary>
    public override FieldElement FromInteger(RandomSource3 random)
    {
        uint[] limbs = LimbArray.Create();
        PrimeFieldMath.FillRandom(random, limbs);
        return new PrimeFieldElement(limbs);
    }

    public override FieldElement FromIntegerChecked(RandomSource3 random)
    {
        uint[] limbs = LimbArray.Create();
        PrimeFieldMath.FillRandomNonZero(random, limbs);
        return new PrimeFieldElement(limbs);
    }

    /// <summary>
    /// Holds the flattened table from EncodeBatch together with its factory and point count; the
    /// shown members only store them.
    /// </summary>
    private sealed class PrecomputedTable : ItemListBase
    {
        private readonly ElementFactory3 _owner;
        private readonly uint[] _table;
        private readonly int _count;

        internal PrecomputedTable(ElementFactory3 owner, uint[] table, int count)
        {
            _owner = owner;
            _table = table;
            _count = count;
        }
    }
}
