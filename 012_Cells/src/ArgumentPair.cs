/// <summary>
/// Holds an ASN.1 two-element sequence as an AreaReference followed by a Header. Parse accepts an
/// existing instance or an ElementSet, and Create reads one from a Source. GetIdentity rebuilds a
/// DER sequence with the two parts in the same order.
/// </summary>
internal sealed class ArgumentPair : SerializableBase
{
	private readonly AreaReference area;

	private readonly Header header;

	/// <summary>
	/// Element 0 is decoded as the area and element 1 as the header, so the order of the set
	/// matters.
	/// </summary>
	private ArgumentPair(ElementSet elements)
	{
		area = AreaReference.aajr(elements[0]);
		header = Header.abwv(elements[1]);
	}

	public static ArgumentPair Parse(object value)
	{
		if (value is ArgumentPair)
		{
			return (ArgumentPair)value;
		}
		if (value is ElementSet)
		{
			return new ArgumentPair((ElementSet)value);
		}
		// Any other input throws ArgumentException, with the value's type name added to the
		// message.
		throw new System.ArgumentException(StringPool.Lookup(-188222250) + StreamUtil.GetTypeName(value), StringPool.Lookup(-188235736));
	}

	public static ArgumentPair Create(Source source, bool explicitly)
	{
		return Parse(ElementSet.FromAsn1Object(source, explicitly));
	}

	public AreaReference GetFirstOperand()
	{
		return area;
	}

	public Header GetSecondOperand()
	{
		return header;
	}

	public override Asn1Object GetIdentity()
	{
		SerializableBase[] array = new SerializableBase[2];
		array[0] = area;
		array[1] = header;
		return new DerSequence(array);
	}
}
