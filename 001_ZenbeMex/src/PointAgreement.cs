/*
 * Encodes and decodes a pair of integers as a two-element sequence of integer values. Each integer
 * must not be negative and must be below the bound when a bound is given. DecodePoints parses the
 * bytes, checks both elements, and re-encodes them with ComputeSecret. It returns the pair only if
 * ByteUtil.bxfu holds for that re-encoding and the input; any other shape or failed check throws
 * ArgumentException.
 */
using System;

internal sealed class PointAgreement : IBoundarySolver
{
	public static readonly PointAgreement Instance;

	static PointAgreement()
	{
		PointAgreement.Instance = new PointAgreement();
	}

	public PointAgreement()
	{
	}

	public BigNumber2[] DecodePoints(BigNumber2 date, byte[] data)
	{
		ValueList2 taiSeq = ValueList2.brye(data);
		if (taiSeq.Count == 2 && taiSeq[0] is IntegerValue && taiSeq[1] is IntegerValue)
		{
			BigNumber2 startDate = this.ReadPoint(date, taiSeq, 0);
			BigNumber2 endDate = this.ReadPoint(date, taiSeq, 1);
			// Re-encoding runs ValidatePoint again on both values before the comparison.
			if (ByteUtil.bxfu(this.ComputeSecret(date, startDate, endDate), data))
			{
				return new BigNumber2[] { startDate, endDate };
			}
		}
		throw new ArgumentException(StringTable.cgza(1246141834), StringTable.cgza(1246141808));
	}

	public byte[] ComputeSecret(BigNumber2 date, BigNumber2 startDate, BigNumber2 endDate)
	{
		return new ItemList2((DocumentHandleBase)this.ToElement(date, startDate), (DocumentHandleBase)this.ToElement(date, endDate)).ToByteArray(StringTable.cgza(1246006018));
	}

	/// <summary>
	/// Capacity of a sequence that holds two integers, each of the size dbxj gives for startDate.
	/// </summary>
	public int GetFieldSize(BigNumber2 startDate)
	{
		return ItemList2.GetCapacity(IntegerValue.dbxj(startDate) * 2);
	}

	/// <summary>
	/// Rejects a value whose eugz() is negative, or one that is not below date. A null date drops
	/// the upper bound.
	/// </summary>
	protected BigNumber2 ValidatePoint(BigNumber2 date, BigNumber2 tai)
	{
		if (tai.eugz() < 0 || date != null && tai.CompareTo(date) >= 0)
		{
			throw new ArgumentException(StringTable.cgza(1246142289), StringTable.cgza(1246141805));
		}
		return tai;
	}

	protected BigNumber2 ReadPoint(BigNumber2 date, ValueList2 taiSeq, int i)
	{
		return this.ValidatePoint(date, ((IntegerValue)taiSeq[i]).dbxk());
	}

	protected IntegerValue ToElement(BigNumber2 date, BigNumber2 tai)
	{
		return new IntegerValue(this.ValidatePoint(date, tai));
	}
}
