/*
 * Reads a two-byte record type and, if MetafileRecordType defines it, replaces the record with a
 * ModeContext carrying it; otherwise returns false.
 */
using System;
using System.IO;

internal sealed class ModeReader : HeaderReaderBase
{
	public ModeReader()
	{
	}

	internal override bool TryRead(ref RecordBase4 record, Stream stream)
	{
		ModeContext context = new ModeContext(record);
		ushort recordType = new BinaryReader(stream).ReadUInt16();
		if (Enum.IsDefined(typeof(MetafileRecordType), recordType))
		{
			context.SetRecordType((MetafileRecordType)recordType);
		}
		else
		{
			return false;
		}
		record = context;
		return true;
	}
}
