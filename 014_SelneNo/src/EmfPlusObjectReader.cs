/*
 * Reads an EMF+ serializable-object record: a 16-byte GUID, an Int32 buffer size and that many
 * bytes. It then picks the image-effect reader whose GUID text matches and parses the buffer with
 * it. The finished object replaces the caller's record through the ref parameter.
 */
using System.IO;
using SelneNo.CoreExceptions.ImageFormats;
using SelneNo.FileFormats.Emf.Dtyp.CommonDataStructures;
using SelneNo.FileFormats.Emf.EmfPlus.Objects;
using SelneNo.FileFormats.Emf.EmfPlus.Records;

internal sealed class EmfPlusObjectReader : EmfPlusRecordCodec
{
    public override bool ReadRecord(
        ref EmfPlusRecord parent,
        BinaryReader reader,
        ReadContext runtime)
    {
        var result = new EmfPlusSerializableObject(parent);
        // The GUID is read as Int32, Int16, Int16 and Int64, 16 bytes in all, in that order.
        result.ObjectGuid = new GuidPacketRepresentation(reader.ReadInt32(), reader.ReadInt16(), reader.ReadInt16(), reader.ReadInt64());
        result.BufferSize = reader.ReadInt32();
        // A negative size is rejected before any bytes are read.
        if (result.BufferSize < 0)
        {
            throw new EmfException("Invalid serializable object buffer size: " + result.BufferSize);
        }
        int readSize = result.BufferSize;
        // On a seekable stream the read is capped at the bytes left. For example, BufferSize 500
        // with 120 bytes remaining reads 120 bytes, while BufferSize keeps 500.
        if (reader.BaseStream.CanSeek && readSize > reader.BaseStream.Length - reader.BaseStream.Position)
        {
            readSize = (int)(reader.BaseStream.Length - reader.BaseStream.Position);
        }
        result.Buffer = reader.ReadBytes(readSize);

        EmfPlusObject imageEffect = null;
        // Effect readers parse a separate reader over the copied buffer, so the main reader stays
        // just past the buffer whatever they consume.
        using (var buffReader = new BinaryReader(new MemoryStream(result.Buffer)))
        {
            string guidText = result.ObjectGuid.ToString();

            // Dispatch compares the GUID's string form against fixed strings. The first match
            // wins, and an unmatched GUID throws an EmfException that names it.
            if (guidText == StringDecoder.DecodeString(312938836))
            {
                imageEffect = EmfPlusBlurReader.ReadBlurEffect(buffReader);
            }
            else if (guidText == StringDecoder.DecodeString(312938761))
            {
                imageEffect = BrightnessContrastReader.ReadBrightnessContrastEffect(buffReader);
            }
            else if (guidText == StringDecoder.DecodeString(312938810))
            {
                imageEffect = ColorBalanceReader.ReadColorBalance(buffReader);
            }
            else if (guidText == StringDecoder.DecodeString(312938624))
            {
                imageEffect = ColorLookupTableReader.ReadColorLookupTable(buffReader);
            }
            else if (guidText == StringDecoder.DecodeString(312938735))
            {
                imageEffect = EmfPlusColorCurveReader.ReadColorCurveEffect(buffReader);
            }
            else if (guidText == StringDecoder.DecodeString(312938677))
            {
                imageEffect = ColorMatrixEffectReader.ReadColorMatrix(buffReader);
            }
            else if (guidText == StringDecoder.DecodeString(312938598))
            {
                imageEffect = HueSaturationReader.Read(buffReader);
            }
            else if (guidText == StringDecoder.DecodeString(312938523))
            {
                imageEffect = LevelsEffectReader.ReadLevelsEffect(buffReader);
            }
            else if (guidText == StringDecoder.DecodeString(312939468))
            {
                imageEffect = RedEyeCorrectionSerializer.ReadRedEyeCorrection(buffReader);
            }
            else if (guidText == StringDecoder.DecodeString(312939489))
            {
                imageEffect = EmfPlusSharpenEffectReader.ReadSharpenEffect(buffReader);
            }
            else if (guidText == StringDecoder.DecodeString(312939410))
            {
                imageEffect = EmfPlusTintEffectSerializer.ReadTintEffect(buffReader);
            }
            else
            {
                string hvd = StringDecoder.DecodeString(312939169);
                throw new EmfException(hvd + result.ObjectGuid.ToString());
            }
        }
        result.ImageEffect = (EmfPlusImageEffectsObjectType)imageEffect;
        // Assigning through ref hands the caller the new object, and the method returns true
        // unless it throws.
        parent = result;
        return true;
    }
}
