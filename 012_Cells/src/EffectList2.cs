/*
 * Reads a DER sequence of up to three elements told apart by their tag (0, 1 or 2) into three
 * fields, and writes them back as a DerSequence under the same tags. A tag outside 0–2 throws
 * ArgumentException, with the tag appended to the message.
 */
using System;

internal sealed class EffectList2 : SerializableBase
{
	private readonly DescriptorBase2 descriptor;

	private readonly Header header;

	private readonly IsoDateTimeValue timestamp;

	public EffectList2(ElementSet sequence)
	{
		// A repeated tag overwrites the earlier value; a missing tag leaves its field null.
		foreach (Source item in sequence)
		{
			switch (item.GetCount())
			{
			default:
				throw new ArgumentException(StringPool.Lookup(-188233532) + item.GetCount());
			case 0:
				descriptor = DescriptorBase2.awul(item, true);
				break;
			case 1:
				header = Header.GetInstanceFrom(item, true);
				break;
			case 2:
				timestamp = IsoDateTimeValue.FromValue(item, true);
				break;
			}
		}
	}

	public DescriptorBase2 GetFillEffect()
	{
		return descriptor;
	}

	public Header GetLineEffect()
	{
		return header;
	}

	public IsoDateTimeValue GetShadowEffect()
	{
		return timestamp;
	}

	/// <summary>
	/// Elements are emitted in tag order 0, 1, 2, matching the tags read by the constructor.
	/// </summary>
	public override Asn1Object GetIdentity()
	{
		ElementCollection collection = new ElementCollection();
		collection.xgz(true, 0, descriptor);
		collection.xgz(true, 1, header);
		collection.xgz(true, 2, timestamp);
		return new DerSequence(collection);
	}
}
