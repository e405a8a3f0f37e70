/*
 * Reads and writes the body of an EMF ExtTextOutA record. Both directions use the same order:
 * bounds, graphics mode, X and Y scale, then the text payload, which EmfTextPayload handles from
 * the record's start position.
 */
using System.IO;
using SelneNo.FileFormats.Emf.Emf.Consts;
using SelneNo.FileFormats.Emf.Emf.Records;
using SelneNo.FileFormats.Emf.Emf.Objects;

internal sealed class EmfExtTextOutAHandler : EmfRecordHandlerBase
{
    public override bool ReadRecord(ref EmfRecord record, BinaryReader reader, ReadContext context)
    {
        // The 8-byte record header (type and size) has already been consumed, so stepping back 8
        // gives the record's start, passed to the text payload parser as its origin.
        long origoPosition = reader.BaseStream.Position - 8;
        EmfExtTextOutA emfExtTextOutA = new EmfExtTextOutA(record);
        emfExtTextOutA.Bounds = RectangleIO.ReadRectangle(reader);
        emfExtTextOutA.IGraphicsMode = (EmfGraphicsMode)reader.ReadInt32();
        emfExtTextOutA.ExScale = reader.ReadSingle();
        emfExtTextOutA.EyScale = reader.ReadSingle();
        EmfTextPayload aEmrTextParser = new EmfTextPayload(origoPosition, 1);
        emfExtTextOutA.AEmrText = aEmrTextParser.ParseEmrText(reader);

        // The ref parameter replaces the generic record with the typed one.
        record = emfExtTextOutA;
        return true;
    }

    public override void WriteRecord(EmfRecord record, BinaryWriter writer, ConfigHolder config)
    {
        long origoPosition = writer.BaseStream.Position - 8;
        // The record must be an EmfExtTextOutA, and the fields are written in exactly the order
        // ReadRecord reads them.
        EmfExtTextOutA emfExtTextOutA = record as EmfExtTextOutA;
        RectangleIO.WriteRectangle(writer, emfExtTextOutA.Bounds);
        writer.Write((int)emfExtTextOutA.IGraphicsMode);
        writer.Write(emfExtTextOutA.ExScale);
        writer.Write(emfExtTextOutA.EyScale);
        var aEmrTextParser = new EmfTextPayload(origoPosition, 1);
        aEmrTextParser.SaveEmrText(writer, emfExtTextOutA.AEmrText);
    }
}
