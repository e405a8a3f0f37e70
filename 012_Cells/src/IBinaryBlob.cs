/*
 * Pairs an Algorithm with a byte payload and encodes the two as a DER sequence, algorithm first.
 * Create returns an existing instance unchanged or decodes one from a two-element ElementSet.
 * GetPayload reads the bytes back from the stored value.
 */
using System;

internal sealed class IBinaryBlob : SerializableBase
{
	private readonly Algorithm algorithm;

	private readonly BlobValue payload;

	private IBinaryBlob(ElementSet sequence)
	{
		// Only two elements are accepted, algorithm then payload; any other count throws
		// ArgumentException.
		if (sequence.Count() != 2)
		{
			throw new ArgumentException(StringPool.Lookup(-188230759), StringPool.Lookup(-188349012));
		}
		algorithm = Algorithm.cbac(sequence[0]);
		payload = BlobValue.FromObject(sequence[1]);
	}

	public IBinaryBlob(Algorithm key, byte[] data)
	{
		algorithm = key;
		payload = new AsnOctetString(data);
	}

	public static IBinaryBlob Create(object value)
	{
		if (value is IBinaryBlob)
		{
			return (IBinaryBlob)value;
		}
		if (value is ElementSet)
		{
			return new IBinaryBlob((ElementSet)value);
		}
		// Any other input type, null included, throws, and the message carries the value's type
		// name.
		throw new ArgumentException(StringPool.Lookup(-188232898) + StreamUtil.GetTypeName(value), StringPool.Lookup(-188349007));
	}

	public Algorithm GetKey()
	{
		return algorithm;
	}

	public byte[] GetPayload()
	{
		return payload.bjvb();
	}

	public override Asn1Object GetIdentity()
	{
		return new DerSequence(new SerializableBase[2] { algorithm, payload });
	}
}
