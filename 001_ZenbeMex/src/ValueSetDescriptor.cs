/// <summary>
/// A fixed parameter set with identifier 571 that creates BinaryFieldValue elements and
/// ValueSetWrapper expressions. The constructor fills two coefficients, an order parsed from a
/// looked-up hex string, a cofactor of one, and coordinate mode 6, which is the only mode
/// IsSupported accepts. PackArguments flattens the two coordinates of a run of expressions into one
/// word array.
/// </summary>
internal sealed class ValueSetDescriptor : ShapeBase4
{
    protected readonly ValueSetWrapper Wrapper;

    /// <summary>
    /// GetCode, GetMinArgs, GetSecondaryCount and GetTertiaryCount return the same four values
    /// passed to base here.
    /// </summary>
    public ValueSetDescriptor() : base(571, 2, 5, 10)
    {
        Wrapper = new ValueSetWrapper(this, null, null);
        FirstCoefficient = CreateValue(BigNumber.Zero);
        // Static initializers finish before any instance constructor runs, so DefaultInstance is
        // already set when it is read here.
        SecondCoefficient = DefaultInstance;
        OrderValue = new BigNumber(1, NumberParser2.ParseHex(StringTable2.Lookup(-2077940614)));
        CofactorValue = BigNumber.One;
        CoordinateMode = 6;
    }

    internal static readonly BinaryFieldValue DefaultInstance = new BinaryFieldValue(new BigNumber(1, NumberParser2.ParseHex(StringTable2.Lookup(-2077940271))));

    /// <summary>
    /// Static initializers run in textual order, so DefaultInstance exists before Halve is called
    /// on it; placing this field above it would break that.
    /// </summary>
    internal static readonly BinaryFieldValue ClonedDefault = (BinaryFieldValue)DefaultInstance.Halve();

    protected override ExpressionContext CreateInstance()
    {
        return new ValueSetDescriptor();
    }

    public override bool IsSupported(int mode)
    {
        if (mode == 6)
        {
            return true;
        }

        return false;
    }

    public override Expression3 GetWrapper()
    {
        return Wrapper;
    }

    public override int GetId()
    {
        return 571;
    }

    public override FieldElement CreateValue(BigNumber value)
    {
        return new BinaryFieldValue(value);
    }

    protected internal override Expression3 CreateWrapper(FieldElement first, FieldElement second)
    {
        return new ValueSetWrapper(this, first, second);
    }

    protected internal override Expression3 CreateWrapperWithArgs(FieldElement first, FieldElement second, FieldElement[] extra)
    {
        return new ValueSetWrapper(this, first, second, extra);
    }

    public override bool IsComposite
    {
        get
        {
            return false;
        }
    }

    public int GetCode()
    {
        return 571;
    }

    public bool IsFlagged()
    {
        return false;
    }

    public int GetMinArgs()
    {
        return 2;
    }

    public int GetSecondaryCount()
    {
        return 5;
    }

    public int GetTertiaryCount()
    {
        return 10;
    }

    public override BatchResult PackArguments(Expression3[] items, int offset, int count)
    {
        // Each item takes 18 words: 9 for the first coordinate, then 9 for the second. For count 2
        // and offset 3, items 3 and 4 fill indices 0–17 and 18–35 of a 36-word array. Coordinates
        // that are not BinaryFieldValue fail the cast.
        ulong[] data = new ulong[count * 9 * 2];
        int position = 0;
        for (int index = 0; index < count; index++)
        {
            Expression3 item = items[offset + index];
            WordArrayHelper.Copy(((BinaryFieldValue)item.GetFirstCoordinate()).Data, 0, data, position);
            position += 9;
            WordArrayHelper.Copy(((BinaryFieldValue)item.GetSecondCoordinate()).Data, 0, data, position);
            position += 9;
        }

        return new PackedData(this, data, count);
    }

    private sealed class PackedData : ItemListBase
    {
        private readonly ValueSetDescriptor owner;
        private readonly ulong[] data;
        private readonly int count;

        internal PackedData(ValueSetDescriptor owner, ulong[] data, int count)
        {
            this.owner = owner;
            this.data = data;
            this.count = count;
        }
    }
}
