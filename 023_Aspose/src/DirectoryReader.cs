/*
 * Replaces the given record with an n1 wrapper that holds a body parsed from the stream by
 * BodyReader, and always reports success.
 */
#nullable disable
using System.IO;

#nullable enable
    internal sealed class DirectoryReader : ChunkHandler
    {
      public DirectoryReader()
      {
      }

      internal override bool ReadDirectory(ref Record2 record, Stream stream)
      {
        n1 chunk = new n1(record);
        chunk.d((RecordBody) (object) new BodyReader().UUqiFd(new BinaryReader(stream)));
        record = (Record2) chunk;
        return true;
      }
    }
