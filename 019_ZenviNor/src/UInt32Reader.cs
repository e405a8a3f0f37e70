/*
 * Replaces the passed value with a pen record read from the stream: a 32-bit color, then a brush
 * entry read by a nested deserializer; always returns true.
 */
#pragma warning disable 1591

using System.IO;

/// <summary>
/// Reads a pen record from a stream.
/// </summary>
internal sealed class UInt32Reader : FrameReader
{
    internal override bool TryReadFrame(ref FileCacheKey value, Stream stream)
    {
        CreatePenRecord penRecord = new CreatePenRecord(value);
        BinaryReader reader = new BinaryReader(stream);
        penRecord.SetPenColor(reader.ReadUInt32());
        penRecord.SetBrush((PenObject) new SequenceDeserializer().ReadEntry(reader));
        value = penRecord;
        return true;
    }
}
