internal sealed partial class PairSequence : DocumentHandleBase
{
	private readonly AlgorithmParameters first;

	private readonly AlgorithmParameters second;

	public PairSequence(AlgorithmParameters first, AlgorithmParameters second)
	{
		this.first = first;
		this.second = second;
	}

	public static PairSequence FromObject(object value)
	{
		// Null maps to null, and an existing PairSequence is returned as it is; any other value is
		// converted through ValueList2.brye.
		if (value == null)
		{
			return null;
		}
		if (value is PairSequence result)
		{
			return result;
		}
		return new PairSequence(ValueList2.brye(value));
	}

	/// <summary>
	/// FromSource and FromAlternate differ only in calling brye or bryf on the source.
	/// </summary>
	public static PairSequence FromSource(ValueSource2 source, bool explicitly)
	{
		return new PairSequence(ValueList2.brye(source, explicitly));
	}

	public static PairSequence FromAlternate(ValueSource2 source, bool explicitly)
	{
		return new PairSequence(ValueList2.bryf(source, explicitly));
	}

	public AlgorithmParameters GetFirst()
	{
		return first;
	}

	public AlgorithmParameters GetSecond()
	{
		return second;
	}

	public override Asn1Object GetDataHandle()
	{
		// Encodes the pair as two items tagged 0 and 1, both with the false flag. Each part must
		// be a DocumentHandleBase, or the cast throws InvalidCastException.
		ItemList items = new ItemList(2);
		items.acer(false, 0, (DocumentHandleBase)first);
		items.acer(false, 1, (DocumentHandleBase)second);
		return new ItemList2(items);
	}
}
