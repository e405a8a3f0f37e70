/*
 * Reads a CompositeRecord field by field in a fixed stream order, where each read depends on the
 * bytes consumed before it.
 */
using System.IO;

internal sealed class ObjectRecordReader : RecordReaderBase
{
	public ObjectRecordReader()
	{
	}

	internal override RecordBase ReadFrom(BinaryReader br)
	{
		var rc = new CompositeRecord();
		rc.SetFlags((BrushDataFlags)br.ReadUInt32());
		rc.SetGeometry((GeometryInfo)br.ReadUInt32());
		rc.SetBrush((BrushBase2)new BrushReader().ReadFrom(br));
		rc.SetPen((PenRecord)new PenReader().ReadFrom(br));
		rc.SetDataSize(br.ReadUInt32());
		// Uses the size read just before to bound the brush data.
		rc.SetBrushData(BrushDataReader.Read(rc.GetDataSize(), br));

		FillBase2 brushData;
		// The path flag selects the fill reader; otherwise the gradient reader runs.
		if ((rc.GetFlags() & BrushDataFlags.BrushDataPath) == BrushDataFlags.BrushDataPath)
		{
			brushData = (FillRecord)new FillRecordReader().ReadFrom(br);
		}
		else
		{
			brushData = (GradientRecord)new GradientRecordReader().ReadFrom(br);
		}

		rc.SetFill(brushData);
		// The object reader receives the flags read at the start.
		rc.SetObject((ObjectRecord2)new ObjectReader(rc.GetFlags()).ReadFrom(br));

		return rc;
	}
}
