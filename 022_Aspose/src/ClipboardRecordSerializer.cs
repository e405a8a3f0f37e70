/*
 * Turns a clipboard path record into bytes. The buffer is sized by the record and starts zeroed.
 * The record type goes at byte 1, the bounding rectangle as big-endian values at offsets 2 through
 * 17, and the resolution at offset 18.
 */
using Aspose.PSD;
using Aspose.PSD.FileFormats.Core.VectorPaths;

internal sealed class ClipboardRecordSerializer : VectorPathBase
{
	internal ClipboardRecordSerializer(VectorPathRecord vectPathRecord) : base(vectPathRecord)
	{
	}

	public override byte[] ToBytes()
	{
		// The cast throws InvalidCastException if the wrapped record is not a ClipboardRecord.
		ClipboardRecord clipboardRecord = (ClipboardRecord)this.pathRecord;
		byte[] array = new byte[clipboardRecord.amby()];
		ClipboardRecordSerializer.WriteRecordType(array);
		ClipboardRecordSerializer.WriteBoundingRect(clipboardRecord.BoundingRect, array);
		ClipboardRecordSerializer.WriteResolution(clipboardRecord.Resolution, array);
		return array;
	}

	private static void WriteResolution(float value, byte[] buffer)
	{
		BigEndianConverter.WriteBytes(value, buffer, 18);
	}

	private static void WriteRecordType(byte[] buffer)
	{
		buffer[1] = 7;
	}

	/// <summary>
	/// The order is top, left, bottom, right, four bytes apart. For example, Y=5, X=0, Bottom=105,
	/// Right=50 writes 5, 0, 105 and 50 at offsets 2, 6, 10 and 14.
	/// </summary>
	private static void WriteBoundingRect(RectangleF r, byte[] buffer)
	{
		BigEndianConverter.WriteBytes(r.Y, buffer, 2);
		BigEndianConverter.WriteBytes(r.X, buffer, 6);
		BigEndianConverter.WriteBytes(r.Bottom, buffer, 10);
		BigEndianConverter.WriteBytes(r.Right, buffer, 14);
	}
}
