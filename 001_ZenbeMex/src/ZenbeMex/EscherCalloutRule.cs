/*
 * Client record carrying two 32-bit indexes; ReadFields and WriteFields must keep the same order,
 * start index first.
 */
using System.IO;

namespace ZenbeMex;

internal sealed class EscherCalloutRule : RecordBase2
{
	internal int startIndex;

	internal int endIndex;

	internal EscherCalloutRule()
		: base(ClientDataKind.CalloutRule, 0)
	{
	}

	protected override void ReadFields(BinaryReader reader)
	{
		startIndex = reader.ReadInt32();
		endIndex = reader.ReadInt32();
	}

	protected override void WriteFields(RecordWriter6 writer)
	{
		writer.etbe(startIndex);
		writer.etbe(endIndex);
	}
}
