/*
 * Describes a closed shape kind with code 163, passing 163, 3, 6 and 7 to its base and returning
 * the same numbers from Identifier, GetDepth, GetWidth and GetHeight. Its segments are
 * LineSegment4 values, and Builder, Join and JoinWithChildren return SegmentBuilder2 objects bound
 * to this instance. Combine packs a run of builders into a CombinedPathData holding a flat ulong
 * array.
 */
using ZenbeMex.Drawing;

internal sealed class GeometryBase : ShapeBase4
{
    public GeometryBase()
        : base(163, 3, 6, 7)
    {
        pathBuilder = new SegmentBuilder2(this, (FieldElement)null, (FieldElement)null);

        egdg = CreateSegment(BigNumber.axid);
        // egdh starts out holding the same segment as egdg.
        egdh = egdg;

        egdi = new BigNumber(1, NumberParser2.etry(StringTable2.Lookup(-2077935800)));

        egdj = BigNumber.axie;

        egdk = 6;
    }

    protected readonly SegmentBuilder2 pathBuilder;

    protected override ExpressionContext CreateNew()
    {
        return new GeometryBase();
    }

    public override bool Supports(int d)
    {
        // Only 6 is accepted; 3 and 7 from the constructor are not.
        if (d == 6)
            return true;
        return false;
    }

    protected override IShapeTransformer CreateCursor()
    {
        return new ExpressionTransform();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override Expression3 Builder()
    {
        return pathBuilder;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override int Code()
    {
        return 163;
    }

    public override FieldElement CreateSegment(BigNumber d)
    {
        return new LineSegment4(d);
    }

    protected internal override Expression3 Join(FieldElement d,
        FieldElement e)
    {
        return new SegmentBuilder2(this, d, e);
    }

    protected internal override Expression3 JoinWithChildren(FieldElement d,
        FieldElement e, FieldElement[] x)
    {
        return new SegmentBuilder2(this, d, e, x);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsClosed()
    {
        return true;
    }

    private static readonly FieldElement[] defaultElements = { new LineSegment4(BigNumber.axid) };

    public int Identifier()
    {
        return 163;
    }

    public bool HasFlag()
    {
        return false;
    }

    public int GetDepth()
    {
        return 3;
    }

    public int GetWidth()
    {
        return 6;
    }

    public int GetHeight()
    {
        return 7;
    }

    public override BatchResult Combine(Expression3[] d, int e, int x)
    {
        // Six words per entry, three per segment: x = 2 gives 12 words, with entry 1 at offsets 6
        // and 9.
        var words = new ulong[x * 3 * 2];
        var offset = 0;
        // Reads d[e] to d[e + x - 1], so that range must lie inside d, and both parts of each pair
        // must be LineSegment4 or the casts throw.
        for (var i = 0; i < x; i++)
        {
            var pair = d[e + i];
            ArrayUtil.crqs(((LineSegment4) pair.bwou()).deiv, 0, words, offset);
            offset += 3;
            ArrayUtil.crqs(((LineSegment4) pair.bwov()).deiv, 0, words, offset);
            offset += 3;
        }

        return new CombinedPathData(this, words, x);
    }

    private sealed class CombinedPathData : ItemListBase
    {
        internal CombinedPathData(GeometryBase d, ulong[] e, int x)
        {
            this.owner = d;
            this.data = e;
            this.count = x;
        }

        private readonly GeometryBase owner;
        private readonly ulong[] data;
        private readonly int count;
    }
}
