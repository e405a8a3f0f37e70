internal sealed partial class TripleSequence : DocumentHandleBase
{
	private readonly ObjectIdentifierNode first;

	private readonly EncodedValue second;

	private readonly PairEntry third;

	public TripleSequence(ObjectIdentifierNode first, EncodedValue second, PairEntry third)
	{
		this.first = first;
		this.second = second;
		this.third = third;
	}

	/// <summary>
	/// Returns null for null, and the same instance when obj already is a TripleSequence. Otherwise
	/// it wraps the list that ValueList2.GetInstance builds from obj.
	/// </summary>
	public static TripleSequence FromObject(object obj)
	{
		if (obj == null)
		{
			return null;
		}
		TripleSequence sequence = obj as TripleSequence;
		if (sequence != null)
		{
			return sequence;
		}
		return new TripleSequence(ValueList2.GetInstance(obj));
	}

	public static TripleSequence FromSource(ValueSource2 source, bool isExplicit)
	{
		return new TripleSequence(ValueList2.GetInstance(source, isExplicit));
	}

	/// <summary>
	/// Differs from FromSource only by calling ValueList2.GetInstanceFast.
	/// </summary>
	public static TripleSequence FromSourceFast(ValueSource2 source, bool isExplicit)
	{
		return new TripleSequence(ValueList2.GetInstanceFast(source, isExplicit));
	}

	public ObjectIdentifierNode GetFirstElement()
	{
		return first;
	}

	public EncodedValue GetSecondElement()
	{
		return second;
	}

	public PairEntry GetThirdElement()
	{
		return third;
	}

	/// <summary>
	/// Adds the three elements in order with tags 0, 1 and 2, each with the flag true, then builds
	/// a sequence from them.
	/// </summary>
	public override Asn1Object GetDataHandle()
	{
		ItemList items = new ItemList(3);
		items.AddTagged(true, 0, first);
		items.AddTagged(true, 1, second);
		items.AddTagged(true, 2, third);
		return ItemList2.CreateFromSequence(items);
	}
}
