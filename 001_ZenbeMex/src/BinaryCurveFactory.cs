/*
 * Defines an elliptic curve over a binary field of degree 131, with reduction terms 2, 3 and 8
 * passed to the base. Its coefficients, order and cofactor two are loaded from hex strings at
 * construction. Points and the generator are CurvePoint6 instances built against this curve, and
 * field values are BinaryFieldElement wrappers. CreatePrecomputation packs the x and y values of a
 * run of points into one flat ulong table for PrecompTable.
 */
using System.Runtime.CompilerServices;

internal sealed class BinaryCurveFactory : BinaryCurveBase
{
    protected readonly CurvePoint6 generator;

    public BinaryCurveFactory()
        : base(131, 2, 3, 8)
    {
        generator = new CurvePoint6(this, null, null);
        coefficientA = MakeElement(new BigNumber(1, FieldFactory.DecodeHex(StringTable.Get(1245974315))));
        coefficientB = MakeElement(new BigNumber(1, FieldFactory.DecodeHex(StringTable.Get(1245974274))));
        order = new BigNumber(1, FieldFactory.DecodeHex(StringTable.Get(1245974233)));
        cofactor = BigNumber.Two;
        // Coordinate system 6 is also the one code that IsSpecialCode accepts.
        coordinateSystem = 6;
    }

    private static readonly FieldElement[] unitElements = new FieldElement[] { new BinaryFieldElement(BigNumber.One) };

    protected override CurveContext CreateCopy()
    {
        // Returns a fresh instance rather than copying fields, since every value is fixed by the
        // constructor.
        return new BinaryCurveFactory();
    }

    public override bool IsSpecialCode(int code)
    {
        if (code == 6)
        {
            return true;
        }
        return false;
    }

    [SpecialName]
    public override Operand GetGenerator()
    {
        return generator;
    }

    [SpecialName]
    public override int GetFieldSize()
    {
        return 131;
    }

    public override FieldElement MakeElement(BigNumber value)
    {
        return new BinaryFieldElement(value);
    }

    protected internal override Operand CreatePoint(FieldElement x, FieldElement y)
    {
        return new CurvePoint6(this, x, y);
    }

    protected internal override Operand CreatePointWithPrecomp(FieldElement x, FieldElement y, FieldElement[] zs)
    {
        return new CurvePoint6(this, x, y, zs);
    }

    [SpecialName]
    public override bool SupportsNegation()
    {
        return false;
    }

    public int GetDegree()
    {
        return 131;
    }

    public bool IsPrimeField()
    {
        return false;
    }

    public int GetFirstTerm()
    {
        return 2;
    }

    public int GetSecondTerm()
    {
        return 3;
    }

    public int GetThirdTerm()
    {
        return 8;
    }

    public override IFontProvider2 CreatePrecomputation(Operand[] points, int offset, int length)
    {
        // Each point takes six words, three for x and three for y, because a degree-131 element
        // fits in three 64-bit words; 4 points need 24 ulongs, and point i starts at 6 * i.
        ulong[] table = new ulong[length * 3 * 2];
        int position = 0;
        for (int i = 0; i < length; i++)
        {
            Operand point = points[offset + i];
            ArrayUtil2.Copy(((BinaryFieldElement)point.PeekFirst()).Bits, 0, table, position);
            position += 3;
            ArrayUtil2.Copy(((BinaryFieldElement)point.PeekSecond()).Bits, 0, table, position);
            position += 3;
        }
        return new PrecompTable(this, table, length);
    }

    private sealed class PrecompTable : BatchBase
    {
        private readonly BinaryCurveFactory curve;
        private readonly ulong[] table;
        private readonly int size;

        internal PrecompTable(BinaryCurveFactory curve, ulong[] table, int size)
        {
            this.curve = curve;
            this.table = table;
            this.size = size;
        }
    }
}
