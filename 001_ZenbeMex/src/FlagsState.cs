/*
 * Splits an integer into bit 0 and bits 1–2, so 7 gives 1 and 3.
 */
using System;

internal sealed class FlagsState : BitFlagsBase
{
	public override void ApplyFlags(int data)
	{
		RawValue = data;
		Values[StringTable2.Lookup(-2076525645)] = data & 1;
		Values[StringTable2.Lookup(-2076525650)] = data >> 1 & 3;
		if (SegmentStreamReader.TraceEnabled)
		{
			Console.WriteLine((object)Values);
		}
	}
}
