/*
 * Defines a concrete ShapeBase4 variant whose constructor passes the fixed parameters 193, 15, 0
 * and 0 to its base. The constructor then fills its primary, secondary and key values from numbers
 * parsed out of StringTable2 entries. Every number this type hands out is wrapped in a
 * Field193Element, and every operand pair is wrapped in a RationalNumber bound to this instance.
 * CreateBatch relies on that: it casts each expression's operands back to Field193Element and
 * packs their digit words into one flat ulong buffer. The buffer is handed to a private
 * BatchBuffer together with the owner and the item count.
 */
using System;

internal sealed class ShapeFormat2 : ShapeBase4
{
    protected readonly RationalNumber Context;

    public ShapeFormat2() : base(193, 15, 0, 0)
    {
        // Context is created before any field is wrapped; its two operands are null, and Layout
        // returns this same instance.
        Context = new RationalNumber(this, null, null);
        // Each value goes through NumberParser2 first and is then built as a BigNumber with sign
        // argument 1; the first two are also wrapped by CreateWrapper.
        PrimaryField = CreateWrapper(new BigNumber(1, NumberParser2.Parse(StringTable2.Lookup(-2077938898))));
        SecondaryField = CreateWrapper(new BigNumber(1, NumberParser2.Parse(StringTable2.Lookup(-2077938827))));
        KeyValue = new BigNumber(1, NumberParser2.Parse(StringTable2.Lookup(-2077938756)));
        DefaultValue = BigNumber.One;
        // KindCode is set to 6, the one kind IsValidKind accepts.
        KindCode = 6;
    }

    private static readonly FieldElement[] DefaultElements = new FieldElement[] { new Field193Element(BigNumber.Zero) };

    protected override ExpressionContext CreateInstance()
    {
        return new ShapeFormat2();
    }

    public override bool IsValidKind(int d)
    {
        // Any kind other than 6 is rejected.
        if(d == 6)
        {
            return true;
        }
        return false;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override Expression3 Layout()
    {
        return Context;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override int Version()
    {
        return 193;
    }

    public override FieldElement CreateWrapper(BigNumber d)
    {
        return new Field193Element(d);
    }

    protected internal override Expression3 CreateContext(FieldElement d, FieldElement e)
    {
        // Binds the operand pair to this instance, so later arithmetic on the result uses this
        // type's parameters.
        return new RationalNumber(this, d, e);
    }

    protected internal override Expression3 CreateContext(FieldElement d, FieldElement e, FieldElement[] x)
    {
        return new RationalNumber(this, d, e, x);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsTerminal()
    {
        return false;
    }

    public int GetVersion()
    {
        return 193;
    }

    public bool IsEnabled()
    {
        return true;
    }

    public int GetDepth()
    {
        return 15;
    }

    public int GetOffset()
    {
        return 0;
    }

    public int GetIndex()
    {
        return 0;
    }

    /// <summary>
    /// Packs the digits of both operands of each expression into one buffer.
    /// </summary>
    public override BatchResult CreateBatch(Expression3[] d, int e, int x)
    {
        // Each expression contributes two operands of four 64-bit words each, so the buffer holds
        // x * 8 words. For x = 3 that is 24 words, and the operands start at offsets 0, 4, 8, 12,
        // 16 and 20.
        ulong[] y = new ulong[x * 4 * 2];
        int z = 0;
        for(int items = 0; items < x; items++)
        {
            // Items are read from d[e] through d[e + x - 1], so the caller must make sure that
            // range lies inside the array.
            Expression3 element = d[e + items];
            // The cast throws InvalidCastException if an operand is not a Field193Element. The
            // copy writes at offset z starting from digit index 0, and z then moves past the four
            // words of that operand.
            BigIntArithmetic.Copy(((Field193Element)element.GetLeft()).Digits, 0, y, z);
            z += 4;
            BigIntArithmetic.Copy(((Field193Element)element.GetRight()).Digits, 0, y, z);
            z += 4;
        }
        return new BatchBuffer(this, y, x);
    }

    /// <summary>
    /// In this code BatchBuffer only keeps the owner, the packed word buffer and the number of
    /// packed expressions.
    /// </summary>
    private sealed class BatchBuffer : ItemListBase
    {
        private readonly ShapeFormat2 owner;
        private readonly ulong[] words;
        private readonly int count;

        internal BatchBuffer(ShapeFormat2 d, ulong[] e, int x)
        {
            owner = d;
            words = e;
            count = x;
        }
    }
}
