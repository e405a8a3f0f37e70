/*
 * Reads an EmfSetIcmProfileA record as three 32-bit counts followed by CbName plus CbData bytes of
 * data; writing is refused by marking the config as unsupported.
 */
#pragma warning disable
using SelneNo.FileFormats.Emf.Emf.Records;
using System.IO;

sealed class EmfSetIcmProfileAHandler : EmfRecordHandlerBase
{
	public override bool ReadRecord(ref EmfRecord record, BinaryReader reader, ReadContext context)
	{
		EmfSetIcmProfileA profile = new EmfSetIcmProfileA(record);
		profile.DwFlags = reader.ReadInt32();
		profile.CbName = reader.ReadInt32();
		profile.CbData = reader.ReadInt32();
		int dataLength = profile.CbName + profile.CbData;
		// A zero or negative total skips the read and leaves Data unset.
		if (dataLength > 0)
		{
			if (reader.BaseStream.CanSeek)
			{
				long remaining = reader.BaseStream.Length - reader.BaseStream.Position;
				// On a seekable stream the read is cut to the bytes left, e.g. CbName 10 and
				// CbData 30 with 25 bytes left reads 25.
				if (dataLength > remaining)
				{
					dataLength = (int)System.Math.Max(0L, remaining);
				}
			}
			profile.Data = reader.ReadBytes(dataLength);
		}
		record = profile;
		return true;
	}

	public override void WriteRecord(EmfRecord record, BinaryWriter writer, ConfigHolder config)
	{
		config.Value = ContextState.Unsupported;
	}
}
