/*
 * Parses one block with the extended or the classic reader, as the session reports, and returns
 * the session through the ref entry.
 */
using System.IO;

#nullable disable
internal sealed class BlockReaderLoader : BlockReader3
{
  public BlockReaderLoader()
  {
  }

  internal override bool Read(ref DirectoryEntry imageResource, Stream stream)
  {
    ReadSession session = new ReadSession(imageResource);
    BinaryReader reader = new BinaryReader(stream);
    // The new session, not the raw entry, decides which format the stream holds.
    if (session.IsExtended())
      session.SetItem((ExtendedPayload) new ExtendedPayloadReader().Read(reader));
    else
      session.SetItem((ByteArray) new ClassicBlockReader().Read(reader));
    imageResource = session;
    return true;
  }
}
