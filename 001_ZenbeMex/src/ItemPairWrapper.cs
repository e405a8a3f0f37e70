internal sealed partial class ItemPairWrapper : NodeBase2
{
	private readonly Expression2 firstItem;

	private readonly Expression2 secondItem;

	public ItemPairWrapper(Expression2 firstItem, Expression2 secondItem)
	{
		this.firstItem = firstItem;
		this.secondItem = secondItem;
	}

	/// <summary>
	/// Returns null for null and the same instance when value is already a pair. Any other value is
	/// wrapped in the result of ArgumentList.GetInstance(value).
	/// </summary>
	public static ItemPairWrapper PairFromObject(object value)
	{
		if (value == null)
		{
			return null;
		}
		ItemPairWrapper pair = value as ItemPairWrapper;
		if (pair != null)
		{
			return pair;
		}
		return new ItemPairWrapper(ArgumentList.GetInstance(value));
	}

	public static ItemPairWrapper PairFromSource(SourceStream source, bool declaredExplicitly)
	{
		return new ItemPairWrapper(ArgumentList.GetInstance(source, declaredExplicitly));
	}

	/// <summary>
	/// Differs from PairFromSource only in building the argument list with GetInstanceStrict.
	/// </summary>
	public static ItemPairWrapper PairFromSourceStrict(SourceStream source, bool declaredExplicitly)
	{
		return new ItemPairWrapper(ArgumentList.GetInstanceStrict(source, declaredExplicitly));
	}

	public Expression2 GetFirstItem()
	{
		return firstItem;
	}

	public Expression2 GetSecondItem()
	{
		return secondItem;
	}

	/// <summary>
	/// Encodes the pair as a two-element collection: the first item is tagged 0 and the second
	/// tagged 1, both with the same true flag.
	/// </summary>
	public override AsnObject Zip()
	{
		ItemList5 items = new ItemList5(2);
		items.AddTagged(true, 0, firstItem);
		items.AddTagged(true, 1, secondItem);
		return new ValueCollection2(items);
	}
}
