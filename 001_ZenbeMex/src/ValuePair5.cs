internal sealed partial class ValuePair5 : NodeBase2
{
	private readonly Asn1Collection first;

	private readonly Asn1Collection second;

	public ValuePair5(Asn1Collection start, Asn1Collection end)
	{
		first = start;
		second = end;
	}

	/// <summary>
	/// Returns null for null and returns an existing ValuePair5 unchanged. Any other object is
	/// converted through ArgumentList.amml.
	/// </summary>
	public static ValuePair5 FromObject(object obj)
	{
		if (obj == null)
		{
			return null;
		}
		if (obj is ValuePair5 result)
		{
			return result;
		}
		return new ValuePair5(ArgumentList.amml(obj));
	}

	/// <summary>
	/// The two stream factories differ only in the ArgumentList call that reads the stream, amml or
	/// ammm; both pass isExplicit through.
	/// </summary>
	public static ValuePair5 CreateFromSource(SourceStream obj, bool isExplicit)
	{
		return new ValuePair5(ArgumentList.amml(obj, isExplicit));
	}

	public static ValuePair5 CreateFromSourceWrapped(SourceStream obj, bool isExplicit)
	{
		return new ValuePair5(ArgumentList.ammm(obj, isExplicit));
	}

	public Asn1Collection GetFirst()
	{
		return first;
	}

	public Asn1Collection GetSecond()
	{
		return second;
	}

	/// <summary>
	/// Encodes the pair as a two-element collection, with first at index 0 and second at index 1.
	/// </summary>
	public override AsnObject zip()
	{
		ItemList5 vector = new ItemList5(2);
		vector.eivr(false, 0, first);
		vector.eivr(false, 1, second);
		return new ValueCollection2(vector);
	}
}
