/// <summary>
/// Describes a fixed element type whose constants 163, 3, 6 and 7 go to the base constructor and
/// are echoed by GetTypeCode, GetBaseCode, GetArity, GetLength and GetStride. The constructor sets
/// two coefficients, an order and a cofactor of two from BigNumber values, some decoded from
/// looked-up strings. IsSupported accepts only code 6, the value stored as coordinateSystem. Field
/// values are LineSegment4 wrappers and nodes are RationalElement objects, with renderContext built
/// from null coordinates. PackVertices copies three ulong words from each point's x and then its y,
/// so point i fills slots 6i to 6i+5, and wraps the array in a PackedVertexBatch.
/// </summary>
internal sealed class DefaultTransformType : ShapeBase4
{
    public DefaultTransformType() : base(163, 3, 6, 7)
    {
        this.renderContext = new RationalElement(this, null, null);
        this.coefficientA = this.CreateOption(BigNumber.One);
        this.coefficientB = this.CreateOption(new BigNumber(1, NumberParser2.Decode(StringTable2.Lookup(-2077939429))));
        this.order = new BigNumber(1, NumberParser2.Decode(StringTable2.Lookup(-2077939414)));
        this.cofactor = BigNumber.Two;
        this.coordinateSystem = 6;
    }

    private static readonly FieldElement[] unitElements = new FieldElement[]
    {
        new LineSegment4(BigNumber.One)
    };

    protected override ExpressionContext CreateInstance()
    {
        return new DefaultTransformType();
    }

    public override bool IsSupported(int code)
    {
        if (code == 6)
        {
            return true;
        }
        return false;
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    public override Expression3 GetContext()
    {
        return this.renderContext;
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    public override int GetTypeCode()
    {
        return 163;
    }

    public override FieldElement CreateOption(BigNumber value)
    {
        return new LineSegment4(value);
    }

    protected internal override Expression3 CreateNode(
      FieldElement x, FieldElement y)
    {
        return new RationalElement(this, x, y);
    }

    protected internal override Expression3 CreateNodeWithChildren(
      FieldElement x, FieldElement y, FieldElement[] children)
    {
        return new RationalElement(this, x, y, children);
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    public override bool IsHidden()
    {
        return false;
    }

    public int GetBaseCode()
    {
        return 163;
    }

    public bool IsFlagged()
    {
        return false;
    }

    public int GetArity()
    {
        return 3;
    }

    public int GetLength()
    {
        return 6;
    }

    public int GetStride()
    {
        return 7;
    }

    public override BatchResult PackVertices(Expression3[] points, int offset,
      int count)
    {
        ulong[] array = new ulong[count * 3 * 2];
        int position = 0;
        for (int i = 0; i < count; i++)
        {
            Expression3 point = points[offset + i];
            ArrayUtil.Copy(((LineSegment4)point.GetRawX()).values, 0, array,
              position);
            position += 3;
            ArrayUtil.Copy(((LineSegment4)point.GetRawY()).values, 0, array, position);
            position += 3;
        }
        return new PackedVertexBatch(this, array, count);
    }

    protected readonly RationalElement renderContext;

    private sealed class PackedVertexBatch : ItemListBase
    {
        internal PackedVertexBatch(DefaultTransformType outer, ulong[] data, int size)
        {
            this.owner = outer;
            this.data = data;
            this.size = size;
        }
        private readonly DefaultTransformType owner;

        private readonly ulong[] data;

        private readonly int size;

    }
}
