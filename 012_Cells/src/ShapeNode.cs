/*
 * A FieldContext subclass that keeps Origin and Destination and creates its field elements as
 * BinaryCurvePoint2 instances over that pair. The public constructor derives Destination from a
 * and converts b and e into elements. The protected one takes ready values, which lets CreateCopy
 * duplicate an instance without recomputing anything. Both constructors set bhhz to 4 and start
 * Details with null elements.
 */
using System.Runtime.CompilerServices;

internal sealed class ShapeNode : Base
{
    protected readonly BigNumber2 Origin;
    protected readonly BigNumber2 Destination;
    protected readonly ShapeDetails Details;

    public ShapeNode(BigNumber2 a, BigNumber2 b, BigNumber2 e, BigNumber2 g, BigNumber2 r) : base(a)
    {
        Origin = a;
        // Origin and Destination must be set before the CreateReference calls below, because
        // CreateReference builds each element from them.
        Destination = BinaryCurvePoint2.SolveQuadratic(a);
        Details = new ShapeDetails((FieldContext)this, (FieldElement2)null, (FieldElement2)null, false);
        bhhv = CreateReference(b);
        bhhw = CreateReference(e);
        bhhx = g;
        bhhy = r;
        bhhz = 4;
    }

    protected ShapeNode(BigNumber2 a, BigNumber2 b, FieldElement2 e, FieldElement2 g, BigNumber2 r, BigNumber2 t) : base(a)
    {
        Origin = a;
        Destination = b;
        Details = new ShapeDetails((FieldContext)this, (FieldElement2)null, (FieldElement2)null, false);
        bhhv = e;
        bhhw = g;
        bhhx = r;
        bhhy = t;
        bhhz = 4;
    }

    protected override FieldContext CreateCopy()
    {
        return new ShapeNode(Origin, Destination, bhhv, bhhw, bhhx, bhhy);
    }

    /// <summary>
    /// True for codes 0, 1, 2 and 4; 3 and every other value give false.
    /// </summary>
    public override bool IsSpecialCode(int a)
    {
        return a >= 0 && a <= 2 || a == 4;
    }

    public BigNumber2 GetSource()
    {
        return Origin;
    }

    [SpecialName]
    public override IPoint GetDetails()
    {
        return Details;
    }

    [SpecialName]
    public override int ItemCount()
    {
        return Origin.anwa();
    }

    public override FieldElement2 CreateReference(BigNumber2 a)
    {
        return new BinaryCurvePoint2(Origin, Destination, a);
    }

    protected internal override IPoint CreateDetails(FieldElement2 a, FieldElement2 b, bool e)
    {
        return new ShapeDetails((FieldContext)this, a, b, e);
    }

    protected internal override IPoint CreateDetailsWithArray(FieldElement2 a, FieldElement2 b, FieldElement2[] e, bool g)
    {
        return new ShapeDetails((FieldContext)this, a, b, e, g);
    }

    public override IPoint ConvertDetails(IPoint a)
    {
        // Rebuilds a only when it belongs to another context, this context's bhij() is 2, a.brre()
        // is false, and the source kind lies between 2 and 4. Each coordinate, plus the one extra
        // element from nvx(0), is re-created here through CreateReference. All other cases go to
        // the base class.
        if (this != a.brqt() && bhij() == 2 && !a.brre())
        {
            int sourceKind = a.brqt().bhij();
            if (sourceKind >= 2 && sourceKind <= 4)
            {
                return new ShapeDetails((FieldContext)this, CreateReference(a.brqz().lli()), CreateReference(a.brra().lli()),
                    new[] { CreateReference(a.nvx(0).lli()) }, a.brrf());
            }
        }

        return base.ConvertDetails(a);
    }
}
