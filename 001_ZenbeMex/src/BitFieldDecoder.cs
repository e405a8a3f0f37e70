/*
 * Splits d into seven 2-bit fields (bits 0–13) and one 1-bit field (bit 14), stores each in
 * fieldValues under a looked-up key, and keeps d as rawValue.
 */
using System;

internal sealed class BitFieldDecoder : BitFlagsBase
{
	public BitFieldDecoder()
	{
	}

	public override void DecodeBitFields(int d)
	{
		rawValue = d;
		fieldValues[StringTable2.Lookup(-2076524760)] = d & 3;
		fieldValues[StringTable2.Lookup(-2076524705)] = d >> 2 & 3;
		fieldValues[StringTable2.Lookup(-2076524722)] = d >> 4 & 3;
		fieldValues[StringTable2.Lookup(-2076524675)] = d >> 6 & 3;
		fieldValues[StringTable2.Lookup(-2076524701)] = d >> 8 & 3;
		fieldValues[StringTable2.Lookup(-2076524655)] = d >> 10 & 3;
		fieldValues[StringTable2.Lookup(-2076524665)] = d >> 12 & 3;
		// Bit 14 uses mask 1, and higher bits are dropped: 0x8003 gives 3 for the first field and
		// 0 here.
		fieldValues[StringTable2.Lookup(-2076524619)] = d >> 14 & 1;
		if (SegmentStreamReader.TraceEnabled)
		{
			Console.WriteLine(fieldValues);
		}
	}
}
