using System.IO;

/// <summary>
/// Metadata handler that commits pending changes on load and resets on save.
/// </summary>
internal sealed class SerializableHook : XmpMetadataHandler2
{
    public override void Load(Stream stream)
    {
        // Pending changes are written and accepted first. The stream argument is not used.
        if (IsModified())
        {
            WritePacket();
            AcceptChanges();
        }
    }

    public override void Save(Stream stream)
    {
        // Only resets the state; nothing is written to the stream.
        Reset();
    }
}
