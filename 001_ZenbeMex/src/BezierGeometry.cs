/// <summary>
/// Curve geometry with fixed base parameters. The constructor builds a root PathSegment2 with no
/// coordinates and sets ParamA to zero and ParamB to one. It also sets Order from a hex-decoded
/// table string, Cofactor to 4 and CoordinateSystem to 6. The factory overrides produce
/// EncodedEntry field elements and PathSegment2 segments bound to this instance. BuildBuffer packs
/// the coordinates of a run of segments into one ulong array wrapped in a BufferView.
/// </summary>
internal sealed class BezierGeometry : ShapeBase4
{
    protected readonly PathSegment2 root;

    public BezierGeometry() : base(409, 87, 0, 0)
    {
        // GetRoot hands out this single segment, which has null x and y.
        root = new PathSegment2(this, null, null);

        ParamA = CreateNodeFor(BigNumber.Zero);
        ParamB = CreateNodeFor(BigNumber.One);
        Order = new BigNumber(1, NumberParser2.DecodeHex(StringTable2.Lookup(-2077941439)));
        Cofactor = BigNumber.ValueOf(4);
        CoordinateSystem = 6;
    }

    private static readonly FieldElement[] initialElements = new FieldElement[] { new EncodedEntry(BigNumber.One) };

    protected override ExpressionContext CreateEmpty()
    {
        return new BezierGeometry();
    }

    /// <summary>
    /// True only for kind 6, the value the constructor assigns to CoordinateSystem.
    /// </summary>
    public override bool IsSpecialKind(int nModelType)
    {
        if (nModelType == 6)
        {
            return true;
        }

        return false;
    }

    protected override IShapeTransformer CreateBuilder()
    {
        return new ExpressionTransform();
    }

    public override Expression3 GetRoot()
    {
        return root;
    }

    public override int GetTypeId()
    {
        // The same 409 that the constructor passes first to the base; GetHeaderSize returns it as
        // well.
        return 409;
    }

    public override FieldElement CreateNodeFor(BigNumber value)
    {
        return new EncodedEntry(value);
    }

    protected internal override Expression3 CreateSegment(FieldElement x, FieldElement y)
    {
        return new PathSegment2(this, x, y);
    }

    protected internal override Expression3 CreateSegmentWith(FieldElement x, FieldElement y, FieldElement[] extensions)
    {
        return new PathSegment2(this, x, y, extensions);
    }

    public override bool IsClosed()
    {
        return true;
    }

    public int GetHeaderSize()
    {
        return 409;
    }

    public bool IsEnabled()
    {
        return true;
    }

    public int GetStride()
    {
        return 87;
    }

    public int GetOffset()
    {
        return 0;
    }

    public int GetPadding()
    {
        return 0;
    }

    public override BatchResult BuildBuffer(Expression3[] oArr, int nOffsetArgument, int nObjectsCount)
    {
        // The write position moves 7 words per coordinate, so 14 per object. For 3 objects the
        // array holds 42 ulongs, with object i's x at 14*i and its y at 14*i+7.
        ulong[] oModArg = new ulong[nObjectsCount * 7 * 2];

        int nCurrentPos = 0;

        for (int i = 0; i < nObjectsCount; ++i)
        {
            // Reads from nOffsetArgument onward, so oArr needs at least
            // nOffsetArgument+nObjectsCount entries. Both coordinates must be EncodedEntry, or the
            // cast throws.
            Expression3 pMN1 = oArr[nOffsetArgument + i];
            ArrayUtil3.Copy(((EncodedEntry)pMN1.GetRawX()).Bits, 0, oModArg, nCurrentPos);
            nCurrentPos += 7;
            ArrayUtil3.Copy(((EncodedEntry)pMN1.GetRawY()).Bits, 0, oModArg, nCurrentPos);
            nCurrentPos += 7;
        }

        return new BufferView(this, oModArg, nObjectsCount);
    }

    private sealed class BufferView : ItemListBase
    {
        private readonly BezierGeometry owner;
        private readonly ulong[] buffer;
        private readonly int count;

        internal BufferView(BezierGeometry owner, ulong[] buffer, int count)
        {
            this.owner = owner;
            this.buffer = buffer;
            this.count = count;
        }
    }
}
