/*
 * Reads and writes an EMF ExtTextOutW record body in the same order both ways: bounds rectangle,
 * graphics mode, X scale, Y scale, then the text payload.
 */
using System.IO;
using SelneNo.FileFormats.Emf.Emf.Records;

internal sealed class EmfExtTextOutHandler : EmfRecordHandlerBase
{
    public override bool ReadRecord(ref EmfRecord record, BinaryReader reader, ReadContext context)
    {
        // Subtracting 8 steps back over the record's type and size header, which is already
        // consumed, to reach the record start. The payload reads its text relative to that start.
        long position = reader.BaseStream.Position - 8;
        // Object initializers run in textual order, so the fields are read in stream order.
        record = new EmfExtTextOutW(record)
        {
            Bounds = RectangleIO.ReadRectangle(reader),
            IGraphicsMode = (SelneNo.FileFormats.Emf.Emf.Consts.EmfGraphicsMode)reader.ReadInt32(),
            ExScale = reader.ReadSingle(),
            EyScale = reader.ReadSingle(),
            WEmrText = new EmfTextPayload(position, 2).ayww(reader)
        };
        return true;
    }

    public override void WriteRecord(EmfRecord record, BinaryWriter writer, ConfigHolder config)
    {
        EmfExtTextOutW emfExtTextOutW = record as EmfExtTextOutW;
        // The write side computes the record start the same way, so payload offsets match on read.
        long position = writer.BaseStream.Position - 8;
        RectangleIO.WriteRectangle(writer, emfExtTextOutW.Bounds);
        writer.Write((int)emfExtTextOutW.IGraphicsMode);
        writer.Write(emfExtTextOutW.ExScale);
        writer.Write(emfExtTextOutW.EyScale);
        new EmfTextPayload(position, 2).aywx(writer, emfExtTextOutW.WEmrText);
    }
}
