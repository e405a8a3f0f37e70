/// <summary>
/// Curve parameters over a binary field.
/// </summary>
internal sealed class PointEncodingGroup : CurveCodecBase
{
    /// <summary>
    /// A point with null coordinates, built once per instance and returned by GetIdentity.
    /// </summary>
    protected readonly CurvePoint elementFactory;

    public PointEncodingGroup() : base(Default, true)
    {
        elementFactory = new CurvePoint(this, null, null);
        // Coefficients A and B are parsed from hex and wrapped as field elements through
        // WrapElement, while Order stays a plain big number and the cofactor is one.
        CoefficientA = WrapElement(new BigNumber2(1, HexCodec.EncodeHexBytes(StringTable.Get(1245976423))));
        CoefficientB = WrapElement(new BigNumber2(1, HexCodec.EncodeHexBytes(StringTable.Get(1245976344))));
        Order = new BigNumber2(1, HexCodec.EncodeHexBytes(StringTable.Get(1245976273)));
        Cofactor = BigNumber2.One;
        // Coordinate system 2 is the only value IsSupportedFeature accepts.
        CoordinateSystem = 2;
    }

    /// <summary>
    /// The field modulus, which is also passed to the base constructor; GetParameters returns it,
    /// and GetDimension is its bit length.
    /// </summary>
    public static readonly BigNumber2 Default = BinaryFieldElement2.Modulus;

    private static readonly IFieldElement[] UnitElements = new IFieldElement[] { new BinaryFieldElement2(BigNumber2.One) };

    /// <summary>
    /// All parameters come from the constructor, so a fresh instance is an equal copy.
    /// </summary>
    protected override CurveContext CreateCopy()
    {
        return new PointEncodingGroup();
    }

    public override bool IsSupportedFeature(int value)
    {
        if (value == 2)
            return true;
        return false;
    }

    public BigNumber2 GetParameters()
    {
        return Default;
    }

    public override TreeNode4 GetIdentity()
    {
        return elementFactory;
    }

    public override int GetDimension()
    {
        return Default.GetBitLength();
    }

    public override IFieldElement WrapElement(BigNumber2 value)
    {
        return new BinaryFieldElement2(value);
    }

    protected internal override TreeNode4 CreatePoint(IFieldElement x, IFieldElement y)
    {
        return new CurvePoint(this, x, y);
    }

    protected internal override TreeNode4 CreatePointWithCoords(IFieldElement x, IFieldElement y, IFieldElement[] coords)
    {
        return new CurvePoint(this, x, y, coords);
    }

    public override ColorPack BuildMultiplierTable(TreeNode4[] points, int start, int count)
    {
        // Each point takes 16 words, eight for X and then eight for Y, so three points need 48 and
        // point i's X starts at 16*i. The coordinates must be BinaryFieldElement2, or the casts
        // throw.
        var values = new uint[count * 8 * 2];
        var index = 0;

        for (var i = 0; i < count; i++)
        {
            var point = points[start + i];
            ArrayCopier.Copy(((BinaryFieldElement2)point.GetX()).words, 0, values, index);
            index += 8;
            ArrayCopier.Copy(((BinaryFieldElement2)point.GetY()).words, 0, values, index);
            index += 8;
        }

        return new PrecomputedTable(this, values, count);
    }

    public override IFieldElement ParseElement(RandomSource random)
    {
        // Fills a new word array from the random source; ParseAlternateElement differs only in
        // calling FillAlternate.
        var values = ArrayCopier.Create();
        ElementCodec.Fill(random, values);
        return new BinaryFieldElement2(values);
    }

    public override IFieldElement ParseAlternateElement(RandomSource random)
    {
        var values = ArrayCopier.Create();
        ElementCodec.FillAlternate(random, values);
        return new BinaryFieldElement2(values);
    }

    private sealed class PrecomputedTable : PackedBase
    {
        /// <summary>
        /// The table keeps its owning group, the flattened coordinate words and the number of
        /// points they hold.
        /// </summary>
        private readonly PointEncodingGroup fOwner;
        private readonly uint[] fValues;
        private readonly int fCount;

        internal PrecomputedTable(PointEncodingGroup owner, uint[] values, int count)
        {
            fOwner = owner;
            fValues = values;
            fCount = count;
        }
    }
}
