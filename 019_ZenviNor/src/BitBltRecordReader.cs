/*
 * Decodes one record body from the stream into a TrailerRecord built from the incoming tag. It
 * reads a 32-bit raster operation, then a run of 16-bit values. One extra short is read only when
 * the signature check fails, and a nested bitmap is read only when it passes. The caller's tag is
 * replaced only on success.
 */
using System;
using System.IO;

internal sealed class BitBltRecordReader
	: RecordReaderBase
{
    internal override bool ReadFrom(ref ShapeRecord5 dxfTag, Stream stream)
    {
        var bitBlt = new TrailerRecord(dxfTag);
        var reader = new BinaryReader(stream);

        var align = reader.ReadUInt32();
        // Values that are declared enum members are cast directly. Other values go through the
        // RasterOpCodes lookup.
        if (Enum.IsDefined(typeof(RasterOperation), align))
        {
            bitBlt.SetHandleData((RasterOperation) align);
        }
        else
        {
            RasterOperation result = RasterOperation.BLACKNESS;
            if (!RasterOpCodes.TryGetOperation(ref result, align))
            {
                // An unknown operation stops the read here, and dxfTag keeps its old value.
                return false;
            }

            bitBlt.SetHandleData(result);
        }

        bitBlt.SetFirstCode(reader.ReadInt16());
        bitBlt.SetSecondCode(reader.ReadInt16());
        if (!bitBlt.IsSignatureValid())
        {
            bitBlt.SetFirstShort(reader.ReadInt16());
        }

        bitBlt.SetSecondShort(reader.ReadInt16());
        bitBlt.SetThirdShort(reader.ReadInt16());
        bitBlt.SetThirdCode(reader.ReadInt16());
        bitBlt.SetFourthCode(reader.ReadInt16());
        if (bitBlt.IsSignatureValid())
        {
            bitBlt.SetNestedRecord((HeaderRecord)new DwfBitmapReader().ReadEntity(reader));
        }

        // Replacing the ref argument hands the decoded record back to the caller.
        dxfTag = bitBlt;

        return true;
    }
}
