/// <summary>
/// Describes one curve over the field whose modulus is FieldElement2.Modulus. It fixes parameter A
/// at zero, B at five, the order from a hex string, the cofactor at one and the coordinate system
/// at 2, the only system IsSupportedArity accepts. Field values are wrapped as FieldElement2, and
/// points are built as CurvePoint2 bound to this instance. CreateBatch packs point coordinates into
/// one flat word array held by a BatchContext.
/// </summary>
internal sealed class CurveFactory : ColorSpaceBase {
    protected readonly CurvePoint2 rootFactory;

    public CurveFactory()
        : base(DefaultValue, true) {
        // The point with both coordinates null, handed out by RootFactory.
        this.rootFactory = new CurvePoint2(this, null, null);
        this.ParameterA = CreateElement(BigNumber.Zero);
        this.ParameterB = CreateElement(BigNumber.ValueOf(5));
        this.Order = new BigNumber(1, FieldFactory.DecodeHex(StringTable.GetString(1245978037)));
        this.Cofactor = BigNumber.One;
        this.CoordinateSystem = 2;
    }

    /// <summary>
    /// Static initializers run before any instance constructor, so base(DefaultValue) already sees
    /// the modulus.
    /// </summary>
    public static readonly BigNumber DefaultValue = FieldElement2.Modulus;

    private static readonly FieldElement[] unitElements = new FieldElement[] { new FieldElement2(BigNumber.One) };

    #region Common methods

    protected override CurveContext CreateInstance() {
        return new CurveFactory();
    }

    public override bool IsSupportedArity(int coordinateSystem) {
        if (coordinateSystem == 2) {
            return true;
        }

        return false;
    }

    public BigNumber GetDefaultValue() {
        return DefaultValue;
    }

    public override Operand RootFactory() {
        return this.rootFactory;
    }

    public override int Rank() {
        // The rank is the bit length of the field modulus.
        return DefaultValue.BitLength();
    }

    public override FieldElement CreateElement(BigNumber value) {
        return new FieldElement2(value);
    }

    protected internal override Operand CreateNode(FieldElement first, FieldElement second) {
        return new CurvePoint2(this, first, second);
    }

    protected internal override Operand CreateNodeWithChildren(FieldElement first, FieldElement second, FieldElement[] children) {
        return new CurvePoint2(this, first, second, children);
    }

    public override IFontProvider2 CreateBatch(Operand[] points, int offset, int count) {
        // Each point stores two coordinates of seven words each, so a count of 3 needs 3 × 14 = 42
        // words; points are read from offset through offset + count − 1.
        uint[] values = new uint[count * 7 * 2];
        int position = 0;
        for (int i = 0; i < count; i++) {
            Operand point = points[offset + i];

            // Both coordinates must be FieldElement2 or the cast throws; x is copied at position
            // and y straight after it at position + 7.
            FieldArithmetic5.Copy(((FieldElement2)point.PeekFirst()).Data, 0, values, position);
            position += 7;

            FieldArithmetic5.Copy(((FieldElement2)point.PeekSecond()).Data, 0, values, position);
            position += 7;
        }

        return new BatchContext(this, values, count);
    }

    public override FieldElement CreateFromSpan(RandomSource random) {
        uint[] values = FieldArithmetic5.Create();
        IntArithmetic.FillFromSpan(random, values);
        return new FieldElement2(values);
    }

    public override FieldElement CreateInverseFromSpan(RandomSource random) {
        uint[] values = FieldArithmetic5.Create();
        IntArithmetic.FillInverseFromSpan(random, values);
        return new FieldElement2(values);
    }

    #endregion

    private sealed class BatchContext : BatchBase {
        private readonly CurveFactory owner;
        private readonly uint[] data;
        private readonly int count;

        internal BatchContext(CurveFactory owner, uint[] data, int count) {
            this.owner = owner;
            this.data = data;
            this.count = count;
        }
    }
}
