/*
 * Serializes a VersionedResolutionRecord as horizontal and then vertical resolution floats,
 * followed by bounds. IsLargeFormat selects the bounds encoding: RectangleIO2 when true,
 * RectangleFSerializer otherwise. Read and Write make the same choice, which keeps the stream
 * aligned.
 */
using System.IO;
using ZenviNor;

internal sealed class RectGradientCodec : HeaderCodec
{
	public override bool Read(ref CadEntityFlags
		entity, BinaryReader reader, DecoderTables3 state)
	{
		VersionedResolutionRecord record = new VersionedResolutionRecord(entity);
		record.SetHorizontalResolution(reader.ReadSingle());
		record.SetVerticalResolution(reader.ReadSingle());
		RectangleF floatBounds = ((!record.IsLargeFormat()) ? RectangleFSerializer.ReadRectangleF(reader) : RectangleIO2.ReadRectangle(reader));
		record.SetBounds(floatBounds);
		entity = record;
		return true;
	}

	public override void Write(CadEntityFlags
		val, BinaryWriter bin, ResourceHolder7 context)
	{
		// If val is not a VersionedResolutionRecord, record is null and the next line throws
		// NullReferenceException.
		VersionedResolutionRecord record = val as VersionedResolutionRecord;
		bin.Write(record.GetHorizontalResolution());
		bin.Write(record.GetVerticalResolution());
		if (record.IsLargeFormat())
		{
			RectangleIO2.WriteRectangle(record.GetBounds(), bin);
		}
		else
		{
			RectangleFSerializer.WriteRectangleF(record.GetBounds(), bin);
		}
	}
}
