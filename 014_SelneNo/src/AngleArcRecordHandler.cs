internal sealed class AngleArcRecordHandler : EmfRecordHandlerBase
{
    /// <summary>
    /// Reads the centre, then radius as a 32-bit int and start and sweep angles as 32-bit floats,
    /// and replaces record with the typed arc.
    /// </summary>
    public override bool ReadRecord(ref SelneNo.FileFormats.Emf.Emf.Records.EmfRecord record, System.IO.BinaryReader reader, ReadContext context)
    {
        SelneNo.FileFormats.Emf.Emf.Records.EmfAngleArc angleArc = new SelneNo.FileFormats.Emf.Emf.Records.EmfAngleArc(record);
        angleArc.Center = PointSerializer.ReadPoint(reader);
        angleArc.Radius = reader.ReadInt32();
        angleArc.StartAngle = reader.ReadSingle();
        angleArc.SweepAngle = reader.ReadSingle();
        record = angleArc;
        return true;
    }

    public override void WriteRecord(SelneNo.FileFormats.Emf.Emf.Records.EmfRecord record, System.IO.BinaryWriter writer, ConfigHolder config)
    {
        SelneNo.FileFormats.Emf.Emf.Records.EmfAngleArc angleArc = record as SelneNo.FileFormats.Emf.Emf.Records.EmfAngleArc;

        // The field order must match ReadRecord.
        PointSerializer.WritePoint(writer, angleArc.Center);
        writer.Write(angleArc.Radius);
        writer.Write(angleArc.StartAngle);
        writer.Write(angleArc.SweepAngle);
    }
}
