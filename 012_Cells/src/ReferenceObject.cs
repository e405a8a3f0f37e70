/*
 * Wraps a three-element ASN.1 sequence of an ixv, an Algorithm and a DerBitString. FromObject
 * converts an arbitrary object through ElementSet. GetIdentity rebuilds the DER sequence with the
 * parts in the same order.
 */
using System;

internal sealed class ReferenceObject : SerializableBase
{
	private readonly ixv firstPart;

	private readonly Algorithm secondPart;

	private readonly DerBitString thirdPart;

	public ReferenceObject(ixv firstPart, Algorithm secondPart, DerBitString thirdPart)
	{
		this.firstPart = firstPart;
		this.secondPart = secondPart;
		this.thirdPart = thirdPart;
	}

	/// <summary>
	/// The element count must be exactly three. Otherwise it throws ArgumentException with the
	/// actual count appended to the message.
	/// </summary>
	private ReferenceObject(ElementSet elements)
	{
		if (elements.Count() != 3)
		{
			string message = StringPool.Lookup(-188232360) + elements.Count();
			throw new ArgumentException(message);
		}
		firstPart = ixv.buok(elements[0]);
		secondPart = Algorithm.CreateFromObject(elements[1]);
		thirdPart = DerBitString.FromObject(elements[2]);
	}

	/// <summary>
	/// An existing instance is returned as is, null gives null, and any other object is parsed as
	/// an element set.
	/// </summary>
	public static ReferenceObject FromObject(object o)
	{
		if (o is ReferenceObject)
		{
			return (ReferenceObject)o;
		}
		if (o != null)
		{
			return new ReferenceObject(ElementSet.FromObject(o));
		}
		return null;
	}

	public ixv GetFirstPart()
	{
		return firstPart;
	}

	public Algorithm GetSecondPart()
	{
		return secondPart;
	}

	public DerBitString GetThirdPart()
	{
		return thirdPart;
	}

	public byte[] GetThirdBytes()
	{
		return thirdPart.GetBytesStrict();
	}

	public override Asn1Object GetIdentity()
	{
		return new DerSequence(new SerializableBase[3] { firstPart, secondPart, thirdPart });
	}
}
