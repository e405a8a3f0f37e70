/*
 * Defines a fixed shape on ShapeBase4 whose points are pairs of ConcreteFieldElement values. The
 * constructor hands the base its fixed dimensions and sets the brushes, order, factor and mode
 * once. The factory overrides create field elements and PointExpression connectors tied to this
 * instance. BuildPathData flattens a run of those expressions into a packed ulong array wrapped in
 * PathDataSource.
 */
using System.Runtime.CompilerServices;

internal sealed class ShapeTemplate : ShapeBase4
{
    protected readonly PointExpression boundsExpression;
    private static readonly FieldElement[] defaultElements = new FieldElement[1] { new ConcreteFieldElement(BigNumber.ValueB) };

    public ShapeTemplate()
        : base(239, 158, 0, 0)
    {
        boundsExpression = new PointExpression(this, null, null);
        firstValue = CreateBrush(BigNumber.ValueA);
        secondValue = CreateBrush(BigNumber.ValueB);
        orderValue = new BigNumber(1, NumberParser2.Parse(StringTable2.Lookup(-2077938577)));
        factorValue = BigNumber.FromInt(4);
        // Mode 6 is the only value SupportsFeature accepts.
        modeValue = 6;
    }

    /// <summary>
    /// Returns a new instance; the constructor sets every field to fixed values, so there is no
    /// state to copy.
    /// </summary>
    protected override ExpressionContext CloneShape()
    {
        return new ShapeTemplate();
    }

    public override bool SupportsFeature(int d)
    {
        if (d == 6)
        {
            return true;
        }

        return false;
    }

    protected override IShapeTransformer CreateDefaultStyle()
    {
        return new ExpressionTransform();
    }

    [SpecialName]
    public override Expression3 GetBounds()
    {
        return boundsExpression;
    }

    [SpecialName]
    public override int GetShapeType()
    {
        return 239;
    }

    public override FieldElement CreateBrush(BigNumber d)
    {
        return new ConcreteFieldElement(d);
    }

    protected internal override Expression3 CreateConnector(FieldElement d, FieldElement e)
    {
        return new PointExpression(this, d, e);
    }

    protected internal override Expression3 CreateConnectorWithPoints(FieldElement d, FieldElement e, FieldElement[] x)
    {
        return new PointExpression(this, d, e, x);
    }

    [SpecialName]
    public override bool IsFillable()
    {
        return true;
    }

    /// <summary>
    /// These accessors repeat the constants passed to the base constructor, so a change to one must
    /// be matched in the other.
    /// </summary>
    public int GetWidth()
    {
        return 239;
    }

    public bool IsEnabled()
    {
        return true;
    }

    public int GetHeight()
    {
        return 158;
    }

    public int GetOffsetX()
    {
        return 0;
    }

    public int GetOffsetY()
    {
        return 0;
    }

    public override BatchResult BuildPathData(Expression3[] d, int e, int x)
    {
        // Each expression takes eight words, four for X and then four for Y, as the offset steps
        // show. Example: x = 2 gives 16 words, with d[e] filling 0–7 and d[e + 1] filling 8–15. A
        // coordinate that is not a ConcreteFieldElement throws InvalidCastException.
        ulong[] y = new ulong[(x * 4) * 2];
        int @as = 0;
        for (int by = 0; by < x; by++)
        {
            Expression3 @do = d[e + by];
            BigIntArithmetic.Copy(((ConcreteFieldElement)@do.GetX()).Values, 0, y, @as);
            @as += 4;
            BigIntArithmetic.Copy(((ConcreteFieldElement)@do.GetY()).Values, 0, y, @as);
            @as += 4;
        }

        return new PathDataSource(this, y, x);
    }

    private sealed class PathDataSource : ItemListBase
    {
        private readonly ShapeTemplate owner;
        private readonly ulong[] data;
        private readonly int count;

        internal PathDataSource(ShapeTemplate d, ulong[] e, int x)
        {
            owner = d;
            data = e;
            count = x;
        }
    }
}
