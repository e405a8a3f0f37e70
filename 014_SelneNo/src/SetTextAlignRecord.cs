/*
 * Reads and writes the WMF text-alignment record for a WmfSetTextAlign, throwing ArgumentException
 * for any other object type.
 */
using SelneNo.FileFormats.Wmf.Consts;
using SelneNo.FileFormats.Wmf.Objects;

internal sealed class SetTextAlignRecord : WmfRecordHandler2
{
	public override void ReadRecord(WmfObject obj, WmfReader reader, WmfRecord record)
	{
		if (!(obj is WmfSetTextAlign wmfSetTextAlign))
		{
			throw new System.ArgumentException(GetType().Name + StringDecoder.DecodeString(312920616) + obj.GetType().Name);
		}
		wmfSetTextAlign.TextAlign = (WmfTextAlignmentModeFlags)reader.ReadUInt16();
		// A second 16-bit word goes into Reserved only when the record's Size exceeds 4; writing
		// emits TextAlign as one word.
		if (record.Size > 4)
		{
			wmfSetTextAlign.Reserved = reader.ReadUInt16();
		}
	}

	public override void WriteRecord(WmfObject obj, BinaryStreamWriter writer)
	{
		if (!(obj is WmfSetTextAlign wmfSetTextAlign))
		{
			throw new System.ArgumentException(GetType().Name + StringDecoder.DecodeString(312920581) + obj.GetType().Name);
		}
		writer.WriteWord((int)wmfSetTextAlign.TextAlign);
	}
}
