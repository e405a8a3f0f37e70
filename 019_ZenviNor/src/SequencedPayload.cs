using System.IO;

/// <summary>
/// Sequence number followed by packed flags.
/// </summary>
internal struct SequencedPayload
{
    public int Sequence;
    public PackedFlags46 Flags;

    /// <summary>
    /// Reads the payload from the reader.
    /// </summary>
    /// <param name="reader">The reader.</param>
    /// <returns>The read payload.</returns>
    public SequencedPayload ReadFrom(BinaryReader reader)
    {
        Sequence = reader.ReadInt32();
        var flags = default(PackedFlags46);
        Flags = flags.Read(reader);
        // Returns a copy of the struct after filling it; this instance is also changed.
        return this;
    }
}
