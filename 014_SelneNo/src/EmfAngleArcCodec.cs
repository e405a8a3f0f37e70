/// <summary>
/// Reads and writes the body of an EMF angle-arc record: a center point, an Int32 radius, then two
/// floats for the start and sweep angles. Read wraps the incoming record in an EmfAngleArc, fills
/// it and hands it back through the ref parameter. InitializeWrite writes the same fields in the
/// same order.
/// </summary>
internal sealed class EmfAngleArcCodec : EmfRecordHandler2
{
	public EmfAngleArcCodec(){}

	public override bool Read(ref SelneNo.FileFormats.Emf.Emf.Records.EmfRecord a, System.IO.BinaryReader b, EmfPlusObjectState c)
	{
		SelneNo.FileFormats.Emf.Emf.Records.EmfAngleArc g = new SelneNo.FileFormats.Emf.Emf.Records.EmfAngleArc(a);
		g.Center = PointIO.ReadPoint(b);
		g.Radius = b.ReadInt32();
		g.StartAngle = b.ReadSingle();
		g.SweepAngle = b.ReadSingle();
		a = g;
		return true;
	}

	public override void InitializeWrite(SelneNo.FileFormats.Emf.Emf.Records.EmfRecord a, System.IO.BinaryWriter b, RecordWriteContext c)
	{
		SelneNo.FileFormats.Emf.Emf.Records.EmfAngleArc g = a as SelneNo.FileFormats.Emf.Emf.Records.EmfAngleArc;
		PointIO.WritePoint(b, g.Center);
		b.Write(g.Radius);
		b.Write(g.StartAngle);
		b.Write(g.SweepAngle);
	}
}
