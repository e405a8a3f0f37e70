/*
 * Small static helpers that share only the Epoch2001 field. They convert a count of seconds from 1
 * Jan 2001 into a DateTime with clamping, and choose style flags before passing a format to
 * StyleApplier. They also map one code to a formula error, read a two-value pair from a tagged
 * reader, and reverse bytes in place, either the whole array or one range.
 */
using System;
using System.Drawing;

internal sealed class DateAndPointHelpers
{
	internal static DateTime Epoch2001 = new DateTime(2001, 1, 1);

	/// <summary>
	/// Values at or beyond either bound return DateTime.MaxValue or DateTime.MinValue instead of
	/// reaching AddSeconds, which throws when the result falls outside the DateTime range.
	/// Otherwise, for example, 86400 seconds gives 2 Jan 2001.
	/// </summary>
	internal static DateTime OleAutomationToDateTime(double seconds)
	{
		if (seconds >= 2.524239936E+11)
		{
			return DateTime.MaxValue;
		}
		if (seconds <= -6.3113904E+10)
		{
			return DateTime.MinValue;
		}
		return Epoch2001.AddSeconds(seconds);
	}

	internal static void ApplyCellStyle(CellFormat source, CellFormat target, int mode)
	{
		// Mode 0 sets four flags and sets bwna when the source has any of blkx, blkv or blkr
		// non-empty. Mode 1 sets two flags and sets bwna only when all three are non-empty. Any
		// other mode sets no flags. With a null source nothing is applied, whatever the mode.
		MemberFlags flags = new MemberFlags();
		if (mode == 0)
		{
			flags.bwmu(true);
			flags.bwmx(true);
			if (source == null || (source.blkx() == Color.Empty && source.blkv() == Color.Empty && source.blkr() == 0))
			{
				flags.bwna(false);
			}
			else
			{
				flags.bwna(true);
			}
			flags.bwms(true);
		}
		else if (mode == 1)
		{
			flags.bwmi(true);
			flags.bwmt(true);
			if (source != null && source.blkx() != Color.Empty && source.blkv() != Color.Empty && source.blkr() != 0)
			{
				flags.bwna(true);
			}
		}
		if (source != null)
		{
			StyleApplier.aahe(source, target, flags);
		}
	}

	internal static FormulaErrorCode MapOperatorCode(int code)
	{
		if (code == 10)
		{
			return FormulaErrorCode.Div;
		}
		return FormulaErrorCode.NA;
	}

	/// <summary>
	/// Reads tagged entries until tag 0. Tag 1 fills slot 0 and tag 2 fills slot 1, and any other
	/// tag is skipped by passing avkn to becc. A slot whose tag never appears stays 0, and a
	/// repeated tag keeps the last value read.
	/// </summary>
	internal static double[] ReadPointPair(PointReader reader)
	{
		double[] array = new double[2];
		reader.becy();
		while (true)
		{
			IntStorage entry = reader.becd();
			switch (entry.avko)
			{
			case 0:
				return array;
			case 1:
				array[0] = reader.becg();
				continue;
			case 2:
				array[1] = reader.becg();
				continue;
			}
			reader.becc(entry.avkn);
		}
	}

	/// <summary>
	/// Swaps mirrored pairs up to the midpoint, so [1,2,3] becomes [3,2,1]. The middle byte of an
	/// odd-length array stays in place, and an empty array is left as it is.
	/// </summary>
	internal static void ReverseBytes(byte[] bytes)
	{
		int num = bytes.Length;
		int num2 = 0;
		while (num2 < num / 2)
		{
			byte b = bytes[num2];
			bytes[num2] = bytes[num - 1 - num2];
			bytes[num - 1 - num2] = b;
			num2++;
		}
	}

	internal static void ReverseBytesRange(byte[] bytes, int offset, int count)
	{
		// Rejects ranges that start before the array or run past its end. A count of 0 or 1 passes
		// the check and changes nothing.
		if (offset < 0 || count < 0 || offset + count > bytes.Length)
		{
			throw new ArgumentException(StringTable.buhs(-1669450880));
		}
		int num = offset;
		int num2 = offset + count - 1;
		// Two indices walk inward from the ends of the range, so with offset 1 and count 3,
		// [a,b,c,d,e] becomes [a,d,c,b,e].
		while (num < num2)
		{
			byte b = bytes[num];
			bytes[num] = bytes[num2];
			bytes[num2] = b;
			num++;
			num2--;
		}
	}
}
