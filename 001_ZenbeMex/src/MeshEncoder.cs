/// <summary>
/// Defines a fixed numeric configuration over binary field elements. The constructor parses two
/// coefficients and an order from string-table entries, sets cofactor two and coordinate system 6,
/// and caches a default point with null coordinates. Field elements are created as
/// BinaryFieldElement2 and points as MeshPoint. PackBuffer flattens the coordinate words of a run
/// of points into one array.
/// </summary>
internal sealed class MeshEncoder : ShapeBase4
{
    /// <summary>
    /// The base arguments 131, 2, 3 and 8 are the same values that GetVersion, GetMajor, GetMinor
    /// and GetPatch return.
    /// </summary>
    public MeshEncoder() : base(131, 2, 3, 8)
    {
        // This point is built once, so GetDefaultState returns the same instance on every call.
        this.stateCache = new MeshPoint(this, null, null);
        this.coefficientA = this.CreateWrapper(new BigNumber(1, NumberParser2.Parse(StringTable2.Lookup(-2077936569))));
        this.coefficientB = this.CreateWrapper(new BigNumber(1, NumberParser2.Parse(StringTable2.Lookup(-2077936482))));
        this.order = new BigNumber(1, NumberParser2.Parse(StringTable2.Lookup(-2077936459)));
        this.cofactor = BigNumber.Two;
        this.coordinateSystem = 6;
    }

    protected override ExpressionContext CreateEmpty()
    {
        return new MeshEncoder();
    }

    /// <summary>
    /// Only feature 6 is reported, matching the coordinate system set in the constructor.
    /// </summary>
    public override bool SupportsFeature(int d)
    {
        if (d == 6)
        {
            return true;
        }

        return false;
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    public override int GetTypeId()
    {
        return 131;
    }

    public override FieldElement CreateWrapper(BigNumber d)
    {
        return new BinaryFieldElement2(d);
    }

    protected internal override Expression3 CreateNode(FieldElement d, FieldElement e)
    {
        return new MeshPoint(this, d, e);
    }

    protected internal override Expression3 CreateNodeWithChildren(FieldElement d, FieldElement e, FieldElement[] x)
    {
        return new MeshPoint(this, d, e, x);
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    public override Expression3 GetDefaultState()
    {
        return this.stateCache;
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    public override bool IsDynamic()
    {
        return false;
    }

    public int GetVersion()
    {
        return 131;
    }

    public bool HasExtension()
    {
        return false;
    }

    public int GetMajor()
    {
        return 2;
    }

    public int GetMinor()
    {
        return 3;
    }

    public int GetPatch()
    {
        return 8;
    }

    /// <summary>
    /// Copies x points starting at index e of d. Each coordinate adds three 64-bit words, so each
    /// point takes six words: left, then right. Example: x = 2 gives 12 words, and the second
    /// point's left coordinate starts at word 6. A coordinate of another type throws
    /// InvalidCastException at the cast.
    /// </summary>
    public override BatchResult PackBuffer(Expression3[] d, int e, int x)
    {
        ulong[] values;
        values = new ulong[x * 3 * 2];
        int offset;
        offset = 0;
        for (int i = 0; i < x; i++)
        {
            Expression3 point;
            point = d[e + i];
            ArrayUtil.CopyInto(((BinaryFieldElement2)point.GetLeft()).bits, 0, values, offset);
            offset = offset + 3;
            ArrayUtil.CopyInto(((BinaryFieldElement2)point.GetRight()).bits, 0, values, offset);
            offset = offset + 3;
        }

        return new MeshEncoder.PackedBuffer(this, values, x);
    }

    private sealed class PackedBuffer : ItemListBase
    {
        internal PackedBuffer(MeshEncoder d, ulong[] e, int x)
        {
            this.owner = d;
            this.values = e;
            this.count = x;
        }

        private readonly MeshEncoder owner;

        private readonly ulong[] values;

        private readonly int count;
    }

    protected readonly MeshPoint stateCache;

    private static readonly FieldElement[] unitElements = new FieldElement[]
    {
        new BinaryFieldElement2(BigNumber.One)
    };
}
