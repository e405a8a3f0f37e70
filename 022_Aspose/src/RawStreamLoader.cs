/*
 * Reads one length-prefixed block: ReadLength supplies the length and also updates signature, and
 * exactly that many bytes must follow.
 */
using System.IO;

internal sealed class RawStreamLoader : RawLoaderBase
{
  protected override BlockWriter LoadFromStream(Stream stream)
  {
    long num = RawLoaderBase.ReadLength(stream, ref this.signature);
    // The check against the remaining data applies only to seekable streams; for other streams the
    // read loop catches a short block.
    if (num < 0L || stream.CanSeek && num > stream.Length - stream.Position)
      throw new InvalidDataException("Block length exceeds the available data.");
    byte[] buffer = new byte[num];
    int offset = 0;
    // Read may return fewer bytes than asked, so the loop continues until the buffer is full and
    // treats 0 as an early end.
    while (offset < buffer.Length)
    {
      int read = stream.Read(buffer, offset, buffer.Length - offset);
      if (read <= 0)
        throw new InvalidDataException("Block length exceeds the available data.");
      offset += read;
    }
    return new ChunkBuffer(0, buffer);
  }
}
