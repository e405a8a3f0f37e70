/*
 * Reads an object record from a binary stream in fixed order: handle, owner via a nested reader,
 * reactor handle, extended-dictionary handle, then that many extended bytes when it is nonzero; it
 * replaces the passed value and returns true.
 */
#pragma warning disable 1591

using System;
using System.IO;

/// <summary>
/// Reads an object record with optional extended data from a stream.
/// </summary>
internal sealed class ExtendedRecordReader6 : FrameReader
{
    internal override bool TryReadFrame(ref FileCacheKey value, Stream stream)
    {
        CadObjectRecord record = new CadObjectRecord(value);
        BinaryReader reader = new BinaryReader(stream);
        record.SetHandle(reader.ReadUInt32());
        record.SetOwner((DicomFileInfo) new RecordReader15().ReadEntity(reader));
        record.SetReactorHandle(reader.ReadUInt32());
        record.SetXDictionaryHandle(reader.ReadUInt32());
        if (record.GetXDictionaryHandle() > 0)
        {
            record.SetExtendedData(reader.ReadBytes(GetReadableCount(stream, record.GetXDictionaryHandle())));
        }

        value = record;
        return true;
    }

    private static int GetReadableCount(Stream stream, uint count)
    {
        if (!stream.CanSeek)
        {
            return (int) count;
        }

        // On seekable streams the count is capped at the bytes left and at int.MaxValue; a count
        // of 500 with 120 bytes remaining reads 120.
        long available = Math.Max(0L, stream.Length - stream.Position);
        return (int) Math.Min(Math.Min((long) count, available), int.MaxValue);
    }
}
