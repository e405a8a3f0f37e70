/*
 * Reads and writes EMR_POLYTEXTOUTW records. ReadRecord reads the bounds, graphics mode, two
 * scales and an entry count, then decodes each text entry with EmfTextCodec and replaces the
 * caller's record with the result. WriteRecord writes the same fields in the same order, except
 * that with more than one text entry it only switches the context to fallback mode and writes
 * nothing.
 */
using System.IO;
using SelneNo.CoreExceptions.ImageFormats;
using SelneNo.FileFormats.Emf.Emf.Consts;
using SelneNo.FileFormats.Emf.Emf.Objects;
using SelneNo.FileFormats.Emf.Emf.Records;


internal sealed class EmfPolyTextOutWHandler : EmfRecordHandler2
{
    public EmfPolyTextOutWHandler()
    {
    }


    public override bool ReadRecord(ref EmfRecord record, BinaryReader reader, EmfPlusObjectState ctx)
    {
        // Position eight bytes back, where the EMF record's type and size header starts, is given
        // to every EmfTextCodec.
        var headerSize = reader.BaseStream.Position - 8;
        var res = new EmfPolyTextOutW(record);
        res.Bounds = RectangleSerializer.ReadRectangle(reader);
        res.IGraphicsMode = (EmfGraphicsMode) reader.ReadInt32();
        res.ExScale = reader.ReadSingle();
        res.EyScale = reader.ReadSingle();
        var textCount = reader.ReadInt32();
        // Rejects negative counts and counts larger than the bytes left in the stream, so a
        // corrupt count cannot force a huge array allocation.
        if (textCount < 0 || textCount > reader.BaseStream.Length - reader.BaseStream.Position)
        {
            throw new EmfException("Invalid text entry count in EMR_POLYTEXTOUTW record.");
        }

        var emrTextArray = new EmfText[textCount];
        for (var i = 0; i < emrTextArray.Length; i++)
            emrTextArray[i] = new EmfTextCodec(headerSize, 2).ReadText(reader);
        res.WEmrText = emrTextArray;
        // The caller's record is replaced through the ref parameter with the fully read object.
        record = res;
        return true;
    }


    public override void WriteRecord(EmfRecord record, BinaryWriter writer, RecordWriteContext ctx)
    {
        var polyTextOut = record as EmfPolyTextOutW;
        // With zero or one entry the record is written; with two or more nothing is written and
        // only ColorMode changes.
        if (polyTextOut.WEmrText.Length > 1)
        {
            ctx.ColorMode = BitmapStorageKind.Fallback;
            return;
        }

        // Assumes the eight-byte record header has already been written, mirroring the offset used
        // when reading.
        var headerSize = writer.BaseStream.Position - 8;
        RectangleSerializer.WriteRectangle(writer, polyTextOut.Bounds);
        writer.Write((int) (polyTextOut.IGraphicsMode));
        writer.Write(polyTextOut.ExScale);
        writer.Write(polyTextOut.EyScale);
        writer.Write(polyTextOut.WEmrText.Length);
        var rwHelper = new EmfTextCodec(headerSize, 2);
        for (var i = 0; i < polyTextOut.WEmrText.Length; i++)
            rwHelper.WriteText(writer, polyTextOut.WEmrText[i]);
    }
}
