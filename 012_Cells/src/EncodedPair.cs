/*
 * Pairs an algorithm identifier with a bit-string payload and encodes them as a two-element DER
 * sequence, with the algorithm first. GetInstance returns null or an existing pair as it is, wraps
 * an element set, and throws ArgumentException naming the type for anything else.
 */
using System.Runtime.CompilerServices;

internal sealed class EncodedPair : SerializableBase
{
	private readonly Algorithm algorithm;

	private readonly DerBitString parameters;

	public EncodedPair(Algorithm algorithm, byte[] parameters)
	{
		this.algorithm = algorithm;
		this.parameters = new DerBitString(parameters);
	}

	[System.Obsolete("Use 'GetInstance' instead")]
	public EncodedPair(ElementSet set)
	{
		// Element 0 is read as the algorithm and element 1 as the bit string, the same order
		// GetIdentity writes them in.
		algorithm = Algorithm.GetInstance(set[0]);
		parameters = DerBitString.FromObject(set[1]);
	}

	public static EncodedPair FromSigned(Source obj, bool isExplicit)
	{
		return GetInstance(ElementSet.FromAsn1Object(obj, isExplicit));
	}

	public static EncodedPair GetInstance(object obj)
	{
		if (obj == null || obj is EncodedPair)
		{
			return (EncodedPair)obj;
		}
		if (obj is ElementSet)
		{
			return new EncodedPair(ElementSet.FromObject(obj));
		}
		throw new System.ArgumentException(StringPool.Lookup(
													-188231789) + StreamUtil.GetTypeName(obj));
	}

	public Algorithm GetAlgorithm()
	{
		return algorithm;
	}

	public DerBitString GetParameters()
	{
		return parameters;
	}

	public override Asn1Object GetIdentity()
	{
		SerializableBase[] items = new SerializableBase[2];
		items[0] = algorithm;
		items[1] = parameters;
		return new DerSequence(items);
	}
}
