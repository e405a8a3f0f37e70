/*
 * Describes a binary curve with code 113 and parameters 9, 0, 0. It creates its own field elements
 * (tsr) and points (PointBase). The constructor fills aoeh, aoei and aoej from numbers parsed with
 * FieldFactory.defb. Code, Width, Offset and Padding return the same constants passed to the base.
 * BuildPackedData packs the coordinates of a run of points into one ulong array, which is wrapped
 * in a PointSetCollection.
 */
using ZenbeMex.Tables;
internal sealed class PointSetDescriptor : BinaryCurveBase
{
    protected readonly PointBase nodeFactory;

    private static readonly FieldElement[] zeroElements = new FieldElement[] { new tsr(BigNumber.eufq) };

    public PointSetDescriptor()
        : base(113, 9, 0, 0)
    {
        // A point with null coordinates is created once and is what Pool returns.
        nodeFactory = new PointBase(this, null, null);
        // CreateParam is virtual and is called here during construction, so it runs before the
        // constructor finishes.
        aoeh = CreateParam(new BigNumber(1, FieldFactory.defb(StringTable.cgza(1245972502))));
        aoei = CreateParam(new BigNumber(1, FieldFactory.defb(StringTable.cgza(1245974505))));
        aoej = new BigNumber(1, FieldFactory.defb(StringTable.cgza(1245974476)));
        aoek = BigNumber.eufr;
        // This matches IsSpecialIndex, which is true only for 6.
        aoel = 6;
    }

    protected override CurveContext CreateInstance()
    {
        // Each call builds a new descriptor and repeats all the parsing in the constructor.
        return new PointSetDescriptor();
    }

    public override bool IsSpecialIndex(int index)
    {
        if (index == 6)
        {
            return true;
        }
        return false;
    }

    public override Operand Pool()
    {
        return nodeFactory;
    }

    public override int TypeCode()
    {
        return 113;
    }

    public override FieldElement CreateParam(BigNumber value)
    {
        return new tsr(value);
    }

    protected internal override Operand CreateNode2(FieldElement first, FieldElement second)
    {
        // Points are bound to this descriptor, which owns them.
        return new PointBase(this, first, second);
    }

    protected internal override Operand CreateNode3(FieldElement first, FieldElement second, FieldElement[] rest)
    {
        return new PointBase(this, first, second, rest);
    }

    public override bool IsVariadic()
    {
        return false;
    }

    public int Code()
    {
        return 113;
    }

    public bool HasOwnStorage()
    {
        return true;
    }

    public int Width()
    {
        return 9;
    }

    public int Offset()
    {
        return 0;
    }

    public int Padding()
    {
        return 0;
    }

    public override IFontProvider2 BuildPackedData(Operand[] operands, int start, int count)
    {
        // Each point gives two coordinates of two words each: count 3 gives 12 words, and num ends
        // at 12.
        ulong[] array = new ulong[count * 2 * 2];
        int num = 0;
        for (int i = 0; i < count; i++)
        {
            Operand operand = operands[start + i];
            // The casts assume both coordinates are tsr, as CreateParam creates them.
            mog.cvot(((tsr)operand.PeekFirst()).ehhy, 0, array, num);
            num += 2;
            mog.cvot(((tsr)operand.PeekSecond()).ehhy, 0, array, num);
            num += 2;
        }
        return new PointSetCollection(this, array, count);
    }

    private sealed class PointSetCollection : BatchBase
    {
        private readonly PointSetDescriptor owner;

        private readonly ulong[] packedData;

        private readonly int count;

        internal PointSetCollection(PointSetDescriptor owner, ulong[] packedData, int count)
        {
            // Holds the packed words and the point count alongside the descriptor that produced
            // them.
            this.owner = owner;
            this.packedData = packedData;
            this.count = count;
        }
    }
}
