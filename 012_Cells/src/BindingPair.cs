/*
 * Holds an ordered pair of a Header3 and a ChallengeData and converts it to and from an ASN.1
 * sequence. Wrap accepts an existing instance or a parsed element set; GetIdentity writes the pair
 * back.
 */
using System;

internal sealed class BindingPair : SerializableBase
{
	private readonly Header3 primary;

	private readonly ChallengeData secondary;

	/// <summary>
	/// Reads element 0 as the primary and element 1 as the secondary. Any elements after the second
	/// are not read.
	/// </summary>
	private BindingPair(ElementSet elements)
	{
		primary = Header3.GetInstance(elements[0]);
		secondary = ChallengeData.GetInstance((object)elements[1]);
	}

	public BindingPair(Header3 primary, ChallengeData secondary)
	{
		this.primary = primary;
		this.secondary = secondary;
	}

	/// <summary>
	/// Returns an existing BindingPair as is, without copying. Builds a new one from an ElementSet.
	/// Any other input, including null, throws ArgumentException, and the message names the input's
	/// type.
	/// </summary>
	public static BindingPair Wrap(object obj)
	{
		if (obj is BindingPair)
		{
			return (BindingPair)obj;
		}
		if (obj is ElementSet)
		{
			return new BindingPair((ElementSet)obj);
		}
		throw new ArgumentException(StringPool.Lookup(-188222250) + StreamUtil.GetTypeName(obj), StringPool.Lookup(-188232818));
	}

	public Header3 GetPrimary()
	{
		return primary;
	}

	public ChallengeData GetSecondary()
	{
		return secondary;
	}

	public override Asn1Object GetIdentity()
	{
		// The order primary then secondary matches the indexes the private constructor reads, so
		// an encoded pair decodes back the same way.
		SerializableBase[] obj = new SerializableBase[2] { primary, secondary };
		return new DerSequence(obj);
	}
}
