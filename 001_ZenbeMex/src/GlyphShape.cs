/// <summary>
/// Defines one fixed elliptic curve over a 233-bit binary field and creates its points and point
/// batches. The constructor passes 233, 74, 0 and 0 to the base and builds the point at infinity
/// with null coordinates. It then sets a to one, b and the order from hex strings in the string
/// table, and the cofactor to two. Only coordinate system 6 is accepted, and every point made here
/// is an EcPointProjective bound to this curve.
/// </summary>
internal sealed class GlyphShape : BinaryCurveBase
{
    protected readonly EcPointProjective Outline;

    public GlyphShape() : base(233, 74, 0, 0)
    {
        // Built before the curve parameters are set; GetInfinity returns this same instance on
        // every call rather than a new point.
        Outline = new EcPointProjective(this, null, null);
        mA = CreateFieldElement(BigNumber.One);
        mB = CreateFieldElement(new BigNumber(1, FieldFactory.DecodeHex(StringTable.Get(1245972306))));
        mOrder = new BigNumber(1, FieldFactory.DecodeHex(StringTable.Get(1245972247)));
        mCofactor = BigNumber.Two;
        mCoordinateSystem = 6;
    }

    protected override CurveContext CreateCurve()
    {
        // Each call returns a separate instance with the same fixed parameters, since the
        // constructor takes no arguments.
        return new GlyphShape();
    }

    public override bool SupportsCoordinateSystem(int coordinateSystem)
    {
        if (coordinateSystem == 6)
        {
            return true;
        }
        return false;
    }

    public override Operand GetInfinity()
    {
        return Outline;
    }

    public override int GetFieldSize()
    {
        return 233;
    }

    public override FieldElement CreateFieldElement(BigNumber value)
    {
        return new LimbFieldElement(value);
    }

    protected internal override Operand CreateRawPoint(FieldElement x, FieldElement y)
    {
        return new EcPointProjective(this, x, y);
    }

    protected internal override Operand CreateRawPoint(FieldElement x, FieldElement y, FieldElement[] zs)
    {
        return new EcPointProjective(this, x, y, zs);
    }

    public override bool GetIsKoblitz()
    {
        return false;
    }

    /// <summary>
    /// GetWidth, GetHeight, GetOffsetX and GetOffsetY return the same four constants that the
    /// constructor passes to the base.
    /// </summary>
    public int GetWidth()
    {
        return 233;
    }

    public bool GetIsClosed()
    {
        return true;
    }

    public int GetHeight()
    {
        return 74;
    }

    public int GetOffsetX()
    {
        return 0;
    }

    public int GetOffsetY()
    {
        return 0;
    }

    public override IFontProvider2 BuildVertices(Operand[] points, int offset, int count)
    {
        // Each point takes eight slots: four for x, then four for y. For example, a count of 2
        // gives 16 slots, with the second point's x at 8 to 11 and its y at 12 to 15.
        ulong[] table = new ulong[count * 4 * 2];
        int position = 0;
        for (int i = 0; i < count; i++)
        {
            Operand point = points[offset + i];
            // The casts require every point's coordinates to be LimbFieldElement, which is what
            // CreateFieldElement produces here; any other type throws InvalidCastException.
            ArrayUtil.Copy(((LimbFieldElement)point.PeekFirst()).Limbs, 0, table, position);
            position += 4;
            ArrayUtil.Copy(((LimbFieldElement)point.PeekSecond()).Limbs, 0, table, position);
            position += 4;
        }
        return new VertexBuffer(this, table, count);
    }

    /// <summary>
    /// Holds the packed coordinate table together with the owning curve and the number of points
    /// the table describes.
    /// </summary>
    private sealed class VertexBuffer : BatchBase
    {
        private readonly GlyphShape mOwner;
        private readonly ulong[] mTable;
        private readonly int mCount;

        internal VertexBuffer(GlyphShape owner, ulong[] table, int count)
        {
            mOwner = owner;
            mTable = table;
            mCount = count;
        }
    }
}
