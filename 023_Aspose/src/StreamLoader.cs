/*
 * Reads resource data from a stream with BinaryDataReader and wraps it in a ResourceImage that
 * replaces the caller's record.
 */
using System.IO;

#nullable enable
internal sealed class StreamLoader : ChunkHandler
{
  internal override bool ReadFromStream(ref Record2 record, Stream stream)
  {
    ResourceImage image = new ResourceImage(record);
    image.d((ResourceData) new BinaryDataReader().bXiFd(new BinaryReader(stream)));
    record = image;
    return true;
  }
}
