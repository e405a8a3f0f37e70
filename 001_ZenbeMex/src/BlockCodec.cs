/// <summary>
/// Curve context over the 571-bit binary field whose elements and points are Sect571 types. The
/// constructor sets a = 1, b from a hex string, the order, cofactor 2 and coordinate system 6, and
/// IsSupportedCode accepts only that system. MakeElement and the two CreateBuffer methods build
/// matching elements and points, and PackBatch copies point coordinates into one flat limb table.
/// </summary>
internal sealed class BlockCodec : ColorSpaceBase
{
    private static readonly IFieldElement[] oneElements = new IFieldElement[] { new Sect571FieldElement(BigNumber2.One) };

    /// <summary>
    /// Curve coefficient b, parsed from a hex string and shared by every instance.
    /// </summary>
    internal static readonly Sect571FieldElement defaultB = new Sect571FieldElement(new BigNumber2(1, HexCodec.EncodeHexBytes(StringTable.GetString(1246101198))));

    /// <summary>
    /// Half-trace of b, computed once when the type is initialized.
    /// </summary>
    internal static readonly Sect571FieldElement clonedDefault = (Sect571FieldElement)defaultB.HalfTrace();

    /// <summary>
    /// Point with null coordinates, made once per instance and returned by Store.
    /// </summary>
    protected readonly Sect571Point stateCache;

    /// <summary>
    /// The four base arguments are the same numbers that GetTotal, GetFirstDim, GetSecondDim and
    /// GetThirdDim return, so keep them in step.
    /// </summary>
    public BlockCodec()
        : base(571, 2, 5, 10)
    {
        this.stateCache = new Sect571Point(this, null, null);
        this.curveA = this.MakeElement(BigNumber2.One);
        this.curveB = defaultB;
        this.order = new BigNumber2(1, HexCodec.EncodeHexBytes(StringTable.GetString(1246101047)));
        this.cofactor = BigNumber2.Two;
        // Must match the single code that IsSupportedCode accepts.
        this.coordinateSystem = 6;
    }

    protected override CurveContext CreateInstance()
    {
        return new BlockCodec();
    }

    public override bool IsSupportedCode(int code)
    {
        if (code == 6)
        {
            return true;
        }

        return false;
    }

    public override TreeNode4 Store
    {
        get { return this.stateCache; }
    }

    public override int Code
    {
        get { return 571; }
    }

    public override IFieldElement MakeElement(BigNumber2 value)
    {
        return new Sect571FieldElement(value);
    }

    protected internal override TreeNode4 CreateBuffer(IFieldElement x, IFieldElement y)
    {
        return new Sect571Point(this, x, y);
    }

    protected internal override TreeNode4 CreateBufferWith(IFieldElement x, IFieldElement y, IFieldElement[] zs)
    {
        return new Sect571Point(this, x, y, zs);
    }

    public override bool IsEmpty
    {
        get { return false; }
    }

    public int GetTotal()
    {
        return 571;
    }

    public bool IsSealed()
    {
        return false;
    }

    public int GetFirstDim()
    {
        return 2;
    }

    public int GetSecondDim()
    {
        return 5;
    }

    public int GetThirdDim()
    {
        return 10;
    }

    public override ColorPack PackBatch(TreeNode4[] points, int offset, int count)
    {
        // Each coordinate gets a 9-ulong stride (9 × 64 = 576 bits holds 571), so a point takes
        // 18. For count 3 the table has 54 entries, with point i's x at 18i and y at 18i + 9.
        ulong[] table = new ulong[count * 9 * 2];
        int position = 0;
        for (int i = 0; i < count; i++)
        {
            TreeNode4 point = points[offset + i];
            // The casts throw InvalidCastException for points whose coordinates are not
            // Sect571FieldElement.
            FieldElementOps2.CopyRange(((Sect571FieldElement)point.GetRawX()).Limbs, 0, table, position);
            position += 9;
            FieldElementOps2.CopyRange(((Sect571FieldElement)point.GetRawY()).Limbs, 0, table, position);
            position += 9;
        }

        return new PackedBatch(this, table, count);
    }

    private sealed class PackedBatch : PackedBase
    {
        private readonly BlockCodec owner;
        private readonly ulong[] table;
        private readonly int count;

        internal PackedBatch(BlockCodec owner, ulong[] table, int count)
        {
            this.owner = owner;
            this.table = table;
            this.count = count;
        }
    }
}
