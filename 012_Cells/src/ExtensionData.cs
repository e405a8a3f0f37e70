using System;

/// <summary>
/// Pairs an algorithm identifier with its bit-string data.
/// </summary>
internal sealed class ExtensionData : SerializableBase
{
	private readonly Algorithm algorithm;
	private readonly DerBitString data;

	/// <summary>
	/// Initializes a new instance of the <see cref="T:ExtensionData"/> class.
	/// </summary>
	/// <param name="algorithm">The algorithm identifier.</param>
	/// <param name="value">The value stored as bit-string data.</param>
	public ExtensionData(Algorithm algorithm, SerializableBase value)
	{
		// The constructor order matches GetIdentity: element 0 is the algorithm and element 1 is
		// the bit string.
		data = new DerBitString(value);
		this.algorithm = algorithm;
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="T:ExtensionData"/> class.
	/// </summary>
	/// <param name="algorithm">The algorithm identifier.</param>
	/// <param name="value">A source byte array.</param>
	public ExtensionData(Algorithm algorithm, byte[] value)
	{
		data = new DerBitString(value);
		this.algorithm = algorithm;
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="T:ExtensionData"/> class.
	/// </summary>
	/// <param name="set">A set of two elements as created by <see cref="M:ExtensionData.GetIdentity"/>.</param>
	private ExtensionData(ElementSet set)
	{
		// Exactly two elements are required. Any other count throws ArgumentException, with the
		// count appended to the message.
		if (set.Count() != 2)
		{
			var count  = set.Count();
			throw new ArgumentException(StringPool.Lookup(-188232360)
			                            + count, StringPool.Lookup(-188303180));
		}
		algorithm = Algorithm.CreateFromObject(set[0]);
		data = DerBitString.FromObject(set[1]);
	}

	/// <summary>
	/// Returns the decoded <see cref="T:ExtensionData"/> object from the source.
	/// </summary>
	/// <param name="source">The encoded source.</param>
	/// <param name="explicitTagging">A flag passed on to the element set decoder.</param>
	/// <returns>An instance of the <see cref="T:ExtensionData"/> object.</returns>
	public static ExtensionData FromSource(Source source, bool explicitTagging)
	{
		return FromObject(ElementSet.FromAsn1Object(source, explicitTagging));
	}

	/// <summary>
	/// Returns the decoded <see cref="T:ExtensionData"/> object from the given object.
	/// </summary>
	/// <param name="value">An existing instance or an element set.</param>
	/// <returns>An instance of the <see cref="T:ExtensionData"/> object, or null.</returns>
	public static ExtensionData FromObject(object value)
	{
		// An existing instance is returned as is, and null yields null. Anything else must convert
		// through ElementSet.FromObject.
		if (value is ExtensionData)
			return (ExtensionData) value;
		if (value != null)
			return new ExtensionData(ElementSet.FromObject(value));
		return null;
	}

	/// <summary>
	/// Returns the algorithm identifier.
	/// </summary>
	/// <returns>An algorithm identifier.</returns>
	public Algorithm GetKey()
	{
		return algorithm;
	}

	/// <summary>
	/// Returns the object decoded from the bit-string data.
	/// </summary>
	public Asn1Object GetValueObject()
	{
		// GetValueObject and GetValueRaw perform the same decode of the bit-string bytes.
		return Asn1Object.ageq(data.GetBytesStrict());
	}

	/// <summary>
	/// Returns the object decoded from the bit-string data.
	/// </summary>
	public Asn1Object GetValueRaw()
	{
		return Asn1Object.ageq(data.GetBytesStrict());
	}

	/// <summary>
	/// Returns the bit-string data.
	/// </summary>
	public DerBitString GetValueHolder()
	{
		return data;
	}

	/// <summary>
	/// Returns the object data as a sequence.
	/// </summary>
	public override Asn1Object GetIdentity()
	{
		// The sequence order, algorithm then data, is the order the private constructor reads
		// back.
		SerializableBase[] items = new SerializableBase[2];
		items[0] = algorithm;
		items[1] = data;
		return new DerSequence(items);
	}
}
