/*
 * Record holding one flag, stored as a 16-bit integer. Any nonzero value reads as true, and
 * writing emits 1 or 0.
 */
using System.IO;

internal sealed class FlagRecord : RecordBase2
{
	internal bool IsEnabled;

	internal FlagRecord()
	{
	}

	internal FlagRecord(BinaryReader reader)
	{
		IsEnabled = reader.ReadInt16() != 0;
	}

	void RecordBase2.birk(BinaryWriter writer)
	{
		writer.Write((short)(IsEnabled ? 1 : 0));
	}
}
