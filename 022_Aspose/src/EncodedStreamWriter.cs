/*
 * Encodes each Write call as a unit of its own. Every call sets up a new ImageEncoder and writes
 * the bytes to OutputStream, using the codec, quality and level fixed at construction.
 */
using System;
using System.IO;

internal sealed class EncodedStreamWriter : StreamWriterBase
{
  private readonly CompressionCodec codec;
  private readonly float quality;
  private readonly int level;

  internal EncodedStreamWriter(Stream stream, CompressionCodec codec, float quality, int level)
    : base(stream)
  {
    this.codec = codec;
    this.quality = quality;
    this.level = level;
  }

  public override void Write(byte[] buffer, int offset, int count)
  {
    ImageEncoder encoder = new ImageEncoder();
    encoder.SetSectionKind(SectionKind.Data);
    encoder.SetAppend(false);
    encoder.SetLeaveOpen(false);
    byte[] data = buffer;
    // Only a partial slice is copied; a call that covers the whole array passes it as it is.
    if (offset != 0 || count != buffer.Length)
    {
      data = new byte[count];
      Array.Copy(buffer, offset, data, 0, count);
    }
    encoder.Encode(data, this.codec, this.quality, this.level, this.OutputStream);
  }
}
