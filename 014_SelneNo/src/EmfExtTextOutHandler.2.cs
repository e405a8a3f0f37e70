using System;
using System.IO;
using SelneNo.FileFormats.Emf.Emf.Consts;
using SelneNo.FileFormats.Emf.Emf.Records;

/// <summary>
/// Represents a class for loading EMF records of EmfExtTextOutW type.
/// </summary>
internal sealed class EmfExtTextOutHandler : EmfRecordHandler2
{
    /// <summary>
    /// Loads an Emf record from a BinaryReader
    /// </summary>
    /// <returns>Returns a truth value that indicates whether the Emf record has been loaded.</returns>
    public override Boolean ReadRecord(ref EmfRecord record, BinaryReader reader, EmfPlusObjectState streamLoader)
    {
        // The 8 bytes before this point are the type and size header, so offsets in the text are
        // measured from the start of the record.
        var overlayceli = reader.BaseStream.Position - 8;
        var structure = new EmfExtTextOutW(record);
        structure.Bounds = RectangleSerializer.ReadRectangle(reader);
        structure.IGraphicsMode = (EmfGraphicsMode)reader.ReadInt32();
        structure.ExScale = reader.ReadSingle();
        structure.EyScale = reader.ReadSingle();
        // The codec reads the text using the record start together with the 0x02 setting.
        structure.WEmrText = new EmfTextCodec(overlayceli, 0x02).ReadText(reader);
        record = structure;
        return true;
    }

    /// <summary>
    /// Performs an Emf record saving to a data stream.
    /// </summary>
    public override void WriteRecord(EmfRecord record, BinaryWriter writer, RecordWriteContext imageSaver)
    {
        // The writer must be positioned just after the 8-byte header, so the same record-relative
        // offsets are produced when the text is written back.
        var overlayceli = writer.BaseStream.Position - 8;
        var structure = record as EmfExtTextOutW;
        RectangleSerializer.WriteRectangle(writer, structure.Bounds);
        writer.Write((int)structure.IGraphicsMode);
        writer.Write(structure.ExScale);
        writer.Write(structure.EyScale);
        new EmfTextCodec(overlayceli, 0x02).WriteText(writer, structure.WEmrText);
    }
}
