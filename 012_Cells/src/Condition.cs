/// <summary>
/// Abstract base for conditions that keep a relation code from 9 to 14 in the low three bits of
/// flags. The base uses that code to test an integer's sign, choose a name and build related
/// conditions through the subclass's Create. Subclasses supply the operand kind, the value,
/// evaluation and comparisons. Holds, Fails and GetValueOrNull only check whether the code is 14.
/// </summary>
internal abstract class Condition : IRange2
{
    protected readonly int flags;

    public virtual IPdfValue GetValueOrNull()
    {
        // Any code other than 14 returns Defaults.acpt instead of calling GetValue.
        if (!IsFull())
        {
            IPdfValue result = Defaults.acpt;
            return result;
        }
        return GetValue();
    }

    public virtual bool Holds()
    {
        return IsFull();
    }

    public virtual bool Fails()
    {
        return !IsFull();
    }

    public virtual string[] GetNames()
    {
        return null;
    }

    public virtual string[] GetAliases()
    {
        return null;
    }

    public virtual bool HoldsStrict()
    {
        return IsFull();
    }

    public virtual bool FailsStrict()
    {
        return !IsFull();
    }

    public virtual double[] GetRanges()
    {
        return null;
    }

    public virtual double[] GetBounds()
    {
        return null;
    }

    internal abstract Condition Create(byte p0);

    public byte GetTypeCode()
	{
		Condition result = this;
		// The low bits store the code minus 8, so a stored 6 gives 14; a stored 7 would give 15,
		// which reaches the default cases below.
		return (byte)((result.flags & 7) + 8);
	}

	protected Condition(byte a, int b)
	{
		// A code outside 9..14 is stored as 1, which reads back as code 9; for a = 12 the low bits
		// become 4. b is ORed in unmasked.
		this.flags = (((a >= 9 && a <= 14) ? (a - 8) : 1) | b);
	}

	protected Condition(byte a, Condition b)
	{
		// The mask clears b's low three bits and sign bit, so only b's middle flag bits carry over
		// and a supplies the code.
		this.flags = (((a >= 9 && a <= 14) ? (a - 8) : 1) | (b.flags & 2147483640));
	}

    public abstract ValueKind GetOperandType();

    public abstract IPdfValue GetValue();

    public abstract bool Evaluate(Context2 p0, object p1);

    public abstract bool Matches(IPdfValue p0);

    public abstract bool Accepts(IPdfValue p0);

    public abstract int Rank(IPdfValue p0);

    public abstract int CompareValues(IPdfValue p0, IPdfValue p1);

    internal string GetName()
	{
		switch (GetTypeCode())
		{
		case 11:
			return StringTable.buhs(-1669522754);
		case 14:
			return StringTable.buhs(-1669569793);
		case 12:
			return StringTable.buhs(-1669574239);
		case 10:
			return StringTable.buhs(-1669574250);
		case 13:
			return StringTable.buhs(-1669474623);
		case 9:
			return StringTable.buhs(-1669474642);
		default:
			return string.Empty;
		}
	}

	/// <summary>
	/// Tests a sign-style integer against the code; for example, code 12 accepts 0 and 5 but
	/// rejects -1.
	/// </summary>
	public bool Contains(int a)
	{
		switch (GetTypeCode())
		{
		case 11:
			return a == 0;
		case 14:
			return a != 0;
		case 12:
			return a >= 0;
		case 10:
			return a <= 0;
		case 13:
			return a > 0;
		case 9:
			return a < 0;
		default:
			return a == 0;
		}
	}

	public bool IsEmpty()
	{
		return GetTypeCode() == 11;
	}

	public bool IsFull()
	{
		return GetTypeCode() == 14;
	}

	public bool IsValid()
	{
		byte b = GetTypeCode();
		return b == 11 || b == 14;
	}

	/// <summary>
	/// Swaps 12 with 10 and 13 with 9, while 11 and 14 map to themselves; any other code yields 11.
	/// </summary>
	public IRange2 Next()
	{
		byte b = GetTypeCode();
		switch (b)
		{
		case 11:
			return this.Create(11);
		case 14:
			return this.Create(14);
		case 12:
			return this.Create(10);
		case 10:
			return this.Create(12);
		case 13:
			return this.Create(9);
		case 9:
			return this.Create(13);
		default:
			return this.Create(11);
		}
	}
}
