/*
 * Reads an EMF draw-escape record into an EmfDrawEscape. It reads, in order, the escape code, the
 * declared data size, and then the data bytes, with the count clamped to what the stream still
 * holds. Writing emits no record data and only sets the context's ColorMode to Unsupported.
 */
using System;
using System.IO;
using SelneNo.FileFormats.Emf.Emf.Records;
using SelneNo.FileFormats.Wmf.Consts;

internal sealed class DrawEscapeRecord : EmfRecordHandler2
{
	public DrawEscapeRecord()
	{
	}

	public override bool TryRead(ref EmfRecord record, BinaryReader reader, EmfPlusObjectState state)
	{
		EmfDrawEscape emfDrawEscape = new EmfDrawEscape(record);
		emfDrawEscape.IEscape = (WmfMetafileEscapes)reader.ReadInt32();
		emfDrawEscape.CjIn = reader.ReadInt32();
		emfDrawEscape.Data = reader.ReadBytes(DrawEscapeRecord.GetReadableLength(reader, emfDrawEscape.CjIn));
		record = emfDrawEscape;
		return true;
	}

	public override void Write(EmfRecord record, BinaryWriter writer, RecordWriteContext context)
	{
		context.ColorMode = BitmapStorageKind.Unsupported;
	}

	/// <summary>
	/// A negative size gives 0. On a seekable stream the size is cut to the bytes remaining, so a
	/// declared 100 with 40 left gives 40. A non-seekable stream returns the declared size
	/// unchanged.
	/// </summary>
	private static int GetReadableLength(BinaryReader reader, int length)
	{
		if (length < 0)
		{
			return 0;
		}
		Stream stream = reader.BaseStream;
		if (stream.CanSeek)
		{
			long remaining = Math.Max(0L, stream.Length - stream.Position);
			if (remaining < length)
			{
				return (int)remaining;
			}
		}
		return length;
	}
}
