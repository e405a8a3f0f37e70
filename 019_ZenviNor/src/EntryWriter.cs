using System.IO;

/// <summary>
/// Writes the flags of a path record.
/// </summary>
internal sealed class EntryWriter : ValueSerializer3
{
    internal override void Write2(PacketHeader3 value, Stream stream)
    {
        PathRecord faceData = (PathRecord)((object)value);
        // The writer is left undisposed, so the caller's stream is not closed. Only the flags are
        // written.
        var writer = new BinaryWriter(stream);
        writer.Write(faceData.GetFlags());
    }
}
