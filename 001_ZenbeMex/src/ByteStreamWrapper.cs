/*
 * Wraps a required, non-null buffer in a ByteSinkStream, hands that out as a Stream, and forwards
 * TryWrite to the stream's sink, returning its result.
 */
using System;
using System.IO;

#nullable disable
internal sealed class ByteStreamWrapper : IStreamSource3
{
  private readonly ByteSinkStream stream;

  internal ByteStreamWrapper(IStreamBuffer buffer)
  {
    if (buffer == null)
      throw new ArgumentNullException(StringTable2.Lookup(-2077822206));
    this.stream = new ByteSinkStream(buffer);
  }

  public Stream Stream() => (Stream) this.stream;

  public bool TryWrite(byte[] data) => this.stream.GetSink().TryWriteBytes(data);
}
