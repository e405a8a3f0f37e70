using System;
using System.IO;
using System.Linq;

/// <summary>
/// Record with timestamp, index and handle
/// </summary>
internal struct RecordData3
{
    /// <summary>
    /// Timestamp
    /// </summary>
    public double timestamp;
    /// <summary>
    /// Index
    /// </summary>
    public int index;
    /// <summary>
    /// Handle
    /// </summary>
    public PackedFlags11 handle;

    /// <summary>
    /// Loads the record from stream
    /// </summary>
    /// <param name="reader"></param>
    /// <returns></returns>
    public RecordData3 ReadFrom(BinaryReader reader)
    {
        // Field order is the on-stream layout: double, Int32, then the handle.
        timestamp = reader.ReadDouble();
        index = reader.ReadInt32();
        handle = handle.Read(reader);
        // Returns a copy of the filled struct, since this is a value type.
        return this;
    }
}
