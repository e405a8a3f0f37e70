/*
 * Holds a start and an end PaintSource and converts them to and from an ASN.1 DER sequence.
 * FromObject passes null or an existing IndexRange through unchanged and otherwise reads the
 * elements of an ElementSet. GetIdentity writes start, then end, back into a DerSequence.
 */
using System;

internal sealed class IndexRange : SerializableBase
{
	private readonly PaintSource start;
	private readonly PaintSource end;

	///////////////////////////////////////////////////////////////////////////////
	// Constructors
	///////////////////////////////////////////////////////////////////////////////

	private IndexRange(ElementSet set)
	{
		// Items are told apart by count: a non-zero count fills end and zero fills start. A later
		// item of the same kind overwrites an earlier one, and a kind that never appears stays
		// null.
		foreach (Source item in set)
		{
			if (item.GetCount() != 0)
			{
				this.end = PaintSource.lte(item, true);
			}
			else
			{
				this.start = PaintSource.lte(item, true);
			}
		}
	}

	public IndexRange(PaintSource start, PaintSource end)
	{
		this.start = start;
		this.end = end;
	}

	///////////////////////////////////////////////////////////////////////////////
	// Methods
	///////////////////////////////////////////////////////////////////////////////

	public static IndexRange FromObject(Object value)
	{
		if (value == null || value is IndexRange)
		{
			return (IndexRange)value;
		}
		return new IndexRange(ElementSet.FromObject(value));
	}
	public PaintSource GetStart()
	{
		return this.start;
	}
	public PaintSource GetEnd()
	{
		return this.end;
	}

	public override Asn1Object GetIdentity()
	{
		ElementCollection arr1 = new ElementCollection();
		// Start is added with the number 0 and end with 1, in that order.
		arr1.xgz(true, 0, this.start);
		arr1.xgz(true, 1, this.end);
		return new DerSequence(arr1);
	}
}
