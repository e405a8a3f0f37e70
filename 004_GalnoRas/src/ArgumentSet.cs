/*
 * Reads and writes an encoded sequence holding one required number and up to two optional parts, a
 * ShadowStyle and a bit string. The sequence constructor, Create and FromSource decode; the int
 * constructors build a value directly; GetContent encodes the parts back into a DerSequence in the
 * same order, leaving out absent ones.
 */
using System;

internal sealed class ArgumentSet : AsnEncodable
{
	private OctetStringWrapper primary;

	private ShadowStyle secondary;

	private DerBitString tertiary;

	public ArgumentSet(EncodableSequence sequence)
	{
		this.primary = OctetStringWrapper.FromObject(sequence[0]);
		this.secondary = null;
		this.tertiary = null;
		// With three or more items the positions are fixed: item 1 is the ShadowStyle and item 2
		// the bit string.
		if (sequence.GetCount() > 2)
		{
			this.secondary = ShadowStyle.GetInstance(sequence[1]);
			this.tertiary = DerBitString.GetInstance((object)sequence[2]);
			return;
		}
		// With exactly two items the second one's type decides its slot: a DerBitString goes to
		// tertiary, anything else to secondary.
		if (sequence.GetCount() > 1)
		{
			object item = sequence[1];
			if (item is DerBitString)
			{
				this.tertiary = DerBitString.GetInstance(item);
				return;
			}
			this.secondary = ShadowStyle.GetInstance(item);
		}
	}

	public ArgumentSet(int value)
	{
		this.primary = new OctetStringWrapper(value);
	}

	public ArgumentSet(int value, ShadowStyle secondary)
	{
		this.primary = new OctetStringWrapper(value);
		this.secondary = secondary;
	}

	public ArgumentSet(int value, ShadowStyle secondary, DerBitStringValue tertiary)
	{
		this.primary = new OctetStringWrapper(value);
		this.secondary = secondary;
		this.tertiary = tertiary;
	}

	public static ArgumentSet FromSource(Asn1TaggedObject obj, bool isExplicit)
	{
		return ArgumentSet.Create(EncodableSequence.FromParser(obj, isExplicit));
	}

	/// <summary>
	/// An existing ArgumentSet is returned as is, and a sequence is decoded; any other type raises
	/// ArgumentException.
	/// </summary>
	public static ArgumentSet Create(object obj)
	{
		if (obj is ArgumentSet)
		{
			return (ArgumentSet)obj;
		}
		if (obj is EncodableSequence)
		{
			return new ArgumentSet((EncodableSequence)obj);
		}
		throw new ArgumentException("Unknown object in factory: " + obj.GetType().Name, "obj");
	}

	public BigNumber GetPrimary()
	{
		return this.primary.ToBigInteger();
	}

	public ShadowStyle GetSecondary()
	{
		return this.secondary;
	}

	public DerBitString GetTertiary()
	{
		return this.tertiary;
	}

	public override PdfObject GetContent()
	{
		// Absent optional parts are skipped, so a value with only a bit string encodes as two
		// items.
		ItemList items = new ItemList(new AsnEncodable[] { this.primary });
		if (this.secondary != null)
		{
			items.AddRange(new AsnEncodable[] { this.secondary });
		}
		if (this.tertiary != null)
		{
			items.AddRange(new AsnEncodable[] { this.tertiary });
		}
		return new DerSequence(items);
	}
}
