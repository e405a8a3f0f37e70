/*
 * Wraps the given record in a SlotState and reads an unsigned 16-bit payload code from the stream,
 * rejecting codes not defined in Payload. A signed 16-bit mode follows only when lsz() exceeds 4,
 * and on success the state replaces the caller's record.
 */
using System;
using System.IO;

/// <summary>
/// Represents a parser which reads the <see cref="Payload"/> and mode of a record.
/// </summary>
sealed class RecordHeaderReader : HeaderReaderBase
{
    /// <summary>
    /// Initializes a new instance of the <see cref="RecordHeaderReader"/> class.
    /// </summary>
    public RecordHeaderReader() : base() { }

    internal override bool TryRead(ref RecordBase4 operation, Stream reader)
    {
        SlotState state = new SlotState(operation);

        BinaryReader br = new BinaryReader(reader);

        var handle = br.ReadUInt16();

        // On an undefined code the caller's record is left as it was and false is returned, with
        // two bytes already consumed from the stream.
        if (Enum.IsDefined(typeof(Payload), handle))
            state.SetPayload((Payload)handle);
        else
            return false;

        if (state.lsz() > 4)
            state.SetMode(br.ReadInt16());
        
        operation = state;
        return true;
    }
}
