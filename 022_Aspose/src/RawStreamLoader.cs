using System.IO;

internal sealed class RawStreamLoader : RawLoaderBase
{
  protected override BlockWriter LoadFromStream(Stream stream)
  {
    long num = RawLoaderBase.ReadLength(stream, ref this.signature);
    if (num < 0L || stream.CanSeek && num > stream.Length - stream.Position)
      throw new InvalidDataException("Block length exceeds the available data.");
    byte[] buffer = new byte[num];
    stream.Read(buffer, 0, buffer.Length);
    return new ChunkBuffer(0, buffer);
  }
}
