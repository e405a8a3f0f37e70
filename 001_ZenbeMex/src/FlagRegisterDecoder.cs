/*
 * Splits an integer into seven 2-bit fields and one 1-bit field, stores each in cutr under its own
 * key, and keeps the raw value as position.
 */
using System;

internal sealed class FlagRegisterDecoder : IndexedLookupBase
{
	public FlagRegisterDecoder()
	{
	}

	public override void Seek(int value)
	{
		position = value;
		// For example 0x4007 gives 3 here, 1 for the next field, 0 for the others up to bit 12,
		// and 1 for bit 14.
		cutr[StringTable.cgza(1247516005)] = value & 3;
		cutr[StringTable.cgza(1247515988)] = (value >> 2) & 3;
		cutr[StringTable.cgza(1247515963)] = (value >> 4) & 3;
		cutr[StringTable.cgza(1247515946)] = (value >> 6) & 3;
		cutr[StringTable.cgza(1247515928)] = (value >> 8) & 3;
		cutr[StringTable.cgza(1247515918)] = (value >> 10) & 3;
		cutr[StringTable.cgza(1247515900)] = (value >> 12) & 3;
		cutr[StringTable.cgza(1247515874)] = (value >> 14) & 1;
		// The table is printed only when ByteReader.ebxr is set.
		if (ByteReader.ebxr)
		{
			Console.WriteLine(cutr);
		}
	}
}
