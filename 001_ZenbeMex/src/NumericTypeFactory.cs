/// <summary>
/// Describes an elliptic curve over the field with modulus FieldElement160.Modulus, with
/// coefficients a = 0 and b = 7 and cofactor 1. Its order is read from a hex string in the string
/// table. Field elements are FieldElement160 values, points are SuppressedBitset instances made by
/// CreatePair and CreateMulti, and CreateTable packs point coordinates into one flat uint array.
/// Only coordinate system 2 is accepted, and CreateInstance returns a fresh instance built by the
/// same constructor.
/// </summary>
internal sealed class NumericTypeFactory : CurveCodecBase
{
    protected readonly SuppressedBitset typeFactory;

    public NumericTypeFactory() : base(DefaultKey, true)
    {
        // This point is built with null coordinates, and GetFactory returns it.
        typeFactory = new SuppressedBitset(this, null, null);
        curveA = CreateFromKey(BigNumber2.Zero);
        curveB = CreateFromKey(BigNumber2.ValueOf(7));
        order = new BigNumber2(1, HexCodec.EncodeHexBytes(StringTable.GetString(1245979943)));
        cofactor = BigNumber2.One;
        coordinateSystem = 2;
    }

    /// <summary>
    /// Because this field is static, it is set before any constructor runs, which lets the
    /// constructor pass it to the base constructor.
    /// </summary>
    public static readonly BigNumber2 DefaultKey = FieldElement160.Modulus;

    private static readonly IFieldElement[] OneElements = new IFieldElement[] { new FieldElement160(BigNumber2.One) };

    protected override CurveContext CreateInstance()
    {
        return new NumericTypeFactory();
    }

    public override bool IsSupported(int coordinateSystem)
    {
        return coordinateSystem == 2;
    }

    public BigNumber2 GetDefaultKey()
    {
        return DefaultKey;
    }

    public override TreeNode4 GetFactory => typeFactory;

    /// <summary>
    /// Returns the bit length of the field modulus.
    /// </summary>
    public override int GetKeyCount => DefaultKey.GetBitLength();

    public override IFieldElement CreateFromKey(BigNumber2 value)
    {
        return new FieldElement160(value);
    }

    protected internal override TreeNode4 CreatePair(IFieldElement x, IFieldElement y)
    {
        return new SuppressedBitset(this, x, y);
    }

    protected internal override TreeNode4 CreateMulti(IFieldElement x, IFieldElement y, IFieldElement[] zs)
    {
        return new SuppressedBitset(this, x, y, zs);
    }

    public override ColorPack CreateTable(TreeNode4[] points, int offset, int length)
    {
        // Each coordinate takes five uints, X then Y, so each point takes ten. For three points
        // the table holds 30 entries, and point i starts at i × 10.
        uint[] table = new uint[length * 5 * 2];
        int position = 0;
        for (int i = 0; i < length; i++)
        {
            TreeNode4 point = points[offset + i];
            // Each point's raw coordinates must be FieldElement160, or the cast throws.
            Nat160.Copy(((FieldElement160)point.GetRawX()).Value, 0, table, position);
            position += 5;
            Nat160.Copy(((FieldElement160)point.GetRawY()).Value, 0, table, position);
            position += 5;
        }
        return new ValueBlock(this, table, length);
    }

    /// <summary>
    /// Both random factories fill a fresh Nat160 buffer from the source. They differ only in
    /// calling FieldMath.Random or FieldMath.RandomMult.
    /// </summary>
    public override IFieldElement CreateFromSource(RandomSource source)
    {
        uint[] value = Nat160.Create();
        FieldMath.Random(source, value);
        return new FieldElement160(value);
    }

    public override IFieldElement CreateFromSourceReversed(RandomSource source)
    {
        uint[] value = Nat160.Create();
        FieldMath.RandomMult(source, value);
        return new FieldElement160(value);
    }

    /// <summary>
    /// Holds the packed coordinate table, the number of points in it, and the owning curve.
    /// </summary>
    private sealed class ValueBlock : PackedBase
    {
        private readonly NumericTypeFactory outer;
        private readonly uint[] table;
        private readonly int count;

        internal ValueBlock(NumericTypeFactory outer, uint[] table, int count)
        {
            this.outer = outer;
            this.table = table;
            this.count = count;
        }
    }
}
