/*
 * Models an ASN.1 structure made of a required primary value plus exactly one of two alternatives,
 * chosen by tag 1 or tag 2. The public constructor enforces that choice, the factory methods parse
 * an existing sequence, and Encode writes the primary followed by the alternatives under tag
 * numbers 1 and 2 as a DER sequence.
 */
using System;

internal sealed partial class ChoiceOption : Asn1Encodable
{
	private readonly PairedWrapper primary;
	private readonly PairedWrapper first;
	private readonly PairedWrapper second;

	public ChoiceOption(PairedWrapper primary, int tag, PairedWrapper value)
	{
		this.primary = primary ?? throw new ArgumentNullException(StringTable.GetString(1246000618));
		if (value == null)
		{
			throw new ArgumentNullException(StringTable.GetString(1246000615));
		}
		// Exactly one of first and second is set and the other stays null, so callers can tell
		// which alternative was chosen. Any tag other than 1 or 2 throws, with the tag value
		// appended to the message.
		if (tag == FirstTag)
		{
			first = value;
			second = null;
		}
		else if (tag == SecondTag)
		{
			first = null;
			second = value;
		}
		else
		{
			throw new ArgumentException(StringTable.GetString(1246000604) + tag);
		}
	}

	public static readonly int FirstTag = 1;
	public static readonly int SecondTag = 2;

	public static ChoiceOption FromObject(object value)
	{
		if (value == null)
		{
			return null;
		}
		ChoiceOption option = value as ChoiceOption;
		return option ?? new ChoiceOption(Asn1Sequence.GetInstance(value));
	}

	public static ChoiceOption FromSource(Source2 source, bool explicitly)
	{
		return new ChoiceOption(Asn1Sequence.GetInstance(source, explicitly));
	}

	public static ChoiceOption FromAlternate(Source2 source, bool explicitly)
	{
		return new ChoiceOption(Asn1Sequence.GetInstanceTagged(source, explicitly));
	}

	public PairedWrapper GetPrimary()
	{
		return primary;
	}

	public PairedWrapper GetSecond()
	{
		return second;
	}

	public PairedWrapper GetFirst()
	{
		return first;
	}

	public override Asn1Object Encode()
	{
		Asn1Vector vector = new Asn1Vector(3);
		vector.Add(primary);
		vector.Add(false, 1, first);
		vector.Add(false, 2, second);
		return new DerSequence(vector);
	}
}
