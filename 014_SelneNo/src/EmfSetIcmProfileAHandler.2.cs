/*
 * Reads a SetIcmProfileA EMF record as three 32-bit integers followed by an optional payload. On
 * write, the handler only switches the write context's color mode to ICM.
 */
using System;
using System.IO;
using SelneNo.FileFormats.Emf.Emf.Records;

/// <summary>
/// Represents EMF record handler 
/// </summary>
internal sealed class EmfSetIcmProfileAHandler : EmfRecordHandler2
{
    public override bool ReadRecord(ref EmfRecord record, BinaryReader reader, EmfPlusObjectState objectState)
    {
        EmfSetIcmProfileA setIcmProfileA = new EmfSetIcmProfileA(record);
        setIcmProfileA.DwFlags = reader.ReadInt32();
        setIcmProfileA.CbName = reader.ReadInt32();
        setIcmProfileA.CbData = reader.ReadInt32();

        // The name and data sizes are summed as a long, so two large Int32 values cannot overflow.
        // On a seekable stream the sum is capped to the bytes that remain, and a total that is
        // zero, negative or larger than int leaves Data unset.
        long len = (long)setIcmProfileA.CbName + setIcmProfileA.CbData;
        Stream baseStream = reader.BaseStream;
        if (baseStream.CanSeek)
        {
            len = Math.Min(len, baseStream.Length - baseStream.Position);
        }

        if (len > 0 && len <= int.MaxValue)
        { setIcmProfileA.Data = reader.ReadBytes((int)len); }

        record = setIcmProfileA;
        return true;
    }

    public override void WriteRecord(EmfRecord record, BinaryWriter writer, RecordWriteContext writeContext)
    {
        writeContext.ColorMode = BitmapStorageKind.Icm;
    }
}
