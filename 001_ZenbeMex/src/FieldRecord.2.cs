/*
 * Holds a BigNumber value that is checked against a RangeDescriptor2 when the record is built,
 * then compares records by that value plus the base class state. Both constructors run Validate,
 * which bounds the value using e.GetSource(). When e.GetMask() is present, Validate also applies a
 * membership test chosen by the shape of source and mask, and one of those tests uses a binary
 * Jacobi-symbol routine.
 */
using System;

internal sealed class FieldRecord : ton
{
	public FieldRecord(BigNumber d, RangeDescriptor2 e) : base(false, e)
	{
		this.coordinate = FieldRecord.Validate(d, e);
	}

	public FieldRecord(BigNumber d, RangeDescriptor2 e, ResourceKey2 x) : base(false, e, x)
	{
		this.coordinate = FieldRecord.Validate(d, e);
	}

	/// <summary>
	/// Rejects null, then anything below BigNumber.axie or above source.axjp(BigNumber.axie); with
	/// no mask the value passes on range alone. The Jacobi test applies when source.axje(0) holds,
	/// source's axjc() is one more than the mask's and source.axjj(1) equals the mask, and the
	/// value must then give 1. Otherwise d.axja(mask, source) must equal BigNumber.axid.
	/// </summary>
	private static BigNumber Validate(BigNumber d, RangeDescriptor2 e)
	{
		if (d == null)
		{
			throw new ArgumentNullException(StringTable2.Lookup(-2077757732));
		}
		BigNumber source = e.GetSource();
		if (d.CompareTo(BigNumber.axie) < 0 || d.CompareTo(source.axjp(BigNumber.axie)) > 0)
		{
			throw new ArgumentException(StringTable2.Lookup(-2077757751), StringTable2.Lookup(-2077757707));
		}
		BigNumber other = e.GetMask();
		if (other == null)
		{
			return d;
		}
		if (source.axje(0) && source.axjc() - 1 == other.axjc() && source.axjj(1).Equals(other))
		{
			if (1 == FieldRecord.Jacobi(d, source))
			{
				return d;
			}
		}
		else if (BigNumber.axid.Equals(d.axja(other, source)))
		{
			return d;
		}
		throw new ArgumentException(StringTable2.Lookup(-2077757726), StringTable2.Lookup(-2077761225));
	}

	public BigNumber Coordinate()
	{
		return this.coordinate;
	}

	public override bool Equals(object d)
	{
		if (d == this)
		{
			return true;
		}
		FieldRecord other = d as FieldRecord;
		return other != null && this.EqualsPoint(other);
	}

	protected bool EqualsPoint(FieldRecord d)
	{
		// Both the coordinate and the base state compared by efya must match.
		return this.coordinate.Equals(d.coordinate) && base.efya(d);
	}

	public override int GetHashCode()
	{
		return this.coordinate.GetHashCode() ^ base.GetHashCode();
	}

	/// <summary>
	/// The sign is kept in bit 1 of num3, so the result 1 - (num3 &amp; 2) is 1 or -1; it is 0 when
	/// ArrayFactory.ahoq rejects the final array2.
	/// </summary>
	private static int Jacobi(BigNumber d, BigNumber e)
	{
		int num = e.axjc();
		int num2 = ArrayFactory.ahoj(num);
		uint[] array = ArrayFactory.ahoh(num, d);
		uint[] array2 = ArrayFactory.ahoh(num, e);
		int num3 = 0;
		while (true)
		{
			while (array[0] == 0U)
			{
				ArrayFactory.ahoj(num2, array, 0U);
			}
			int num4 = BitOperations.TrailingZeroCount((int)array[0]);
			if (num4 > 0)
			{
				ArrayFactory.ahoj(num2, array, num4, 0U);
				int num5 = (int)array2[0];
				// (num5 ^ num5 >> 1) has bit 1 set exactly when num5's low three bits are 3 or 5,
				// and num4 << 1 keeps it only for an odd num4; e.g. num5 = 11 (low bits 011) with
				// num4 = 1 flips the sign.
				num3 ^= (num5 ^ num5 >> 1) & num4 << 1;
			}
			int num6 = ArrayFactory.ahok(num2, array, array2);
			if (num6 == 0)
			{
				break;
			}
			if (num6 < 0)
			{
				// Before the swap, the sign flips only when bit 1 is set in both low words.
				num3 ^= (int)(array[0] & array2[0]);
				uint[] array3 = array;
				array = array2;
				array2 = array3;
			}
			while (array[num2 - 1] == 0U)
			{
				num2--;
			}
			ArrayFactory.ahom(num2, array, array2, array);
		}
		if (!ArrayFactory.ahoq(num2, array2))
		{
			return 0;
		}
		return 1 - (num3 & 2);
	}

	private readonly BigNumber coordinate;
}
