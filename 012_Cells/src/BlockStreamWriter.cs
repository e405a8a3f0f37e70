/*
 * Splits bytes written to a stream into segments emitted through AsnOctetString.WriteSegment onto
 * the owner's base stream. The owner writes its header on construction. Each BlockWriteStream
 * buffers input and emits a full buffer as one segment. Close emits any remainder and then the
 * owner's footer.
 */
using System;
using System.Diagnostics;
using System.IO;

internal sealed class BlockStreamWriter : PacketWriter3
{
  public BlockStreamWriter(Stream baseInputStream)
    : base(baseInputStream)
  {
    this.WriteHeader(36);
  }

  public BlockStreamWriter(Stream baseInputStream, int length, bool option)
    : base(baseInputStream, length, option)
  {
    this.WriteHeader(36);
  }

  public Stream CreateBufferedStream() => this.CreateStreamOver(new byte[1000]);

  /// <summary>
  /// A size below 1, such as 0 or -5, falls back to the 1000-byte buffer.
  /// </summary>
  public Stream CreateStreamWithCapacity(int bufferSize) => bufferSize >= 1 ? this.CreateStreamOver(new byte[bufferSize]) : this.CreateBufferedStream();

  public Stream CreateStreamOver(byte[] buffer) => (Stream) new BlockStreamWriter.BlockWriteStream(this, buffer);

  private sealed class BlockWriteStream : StreamBase
  {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private byte[] buffer;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int count;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly BlockStreamWriter owner;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly TaggedWriter writer;

    internal BlockWriteStream(BlockStreamWriter owner, byte[] buffer)
    {
      this.owner = owner;
      this.buffer = buffer;
      this.count = 0;
      this.writer = new TaggedWriter(this.owner.GetBaseStream());
    }

    public override void WriteByte(byte value)
    {
      // With a 1000-byte buffer, the 1000th byte fills it, is sent as one segment and resets count
      // to 0.
      this.buffer[this.count++] = value;
      if (this.count != this.buffer.Length)
        return;
      AsnOctetString.WriteSegment(this.writer, this.buffer, 0, this.count);
      this.count = 0;
    }

    public override void Write(byte[] data, int offset, int length)
    {
      while (length > 0)
      {
        // Example with a 1000-byte buffer, count 300 and 2500 input bytes: 700 are copied and the
        // full buffer is sent. The next 1000 go straight from data without copying. The last 800
        // are copied and stay buffered.
        int chunk = Math.Min(length, this.buffer.Length - this.count);
        if (chunk == this.buffer.Length)
        {
          AsnOctetString.WriteSegment(this.writer, data, offset, chunk);
        }
        else
        {
          Array.Copy((Array) data, offset, (Array) this.buffer, this.count, chunk);
          this.count += chunk;
          // count stays below the buffer length only when chunk took all the remaining input, so
          // breaking here ends the call.
          if (this.count < this.buffer.Length)
            break;
          AsnOctetString.WriteSegment(this.writer, this.buffer, 0, this.count);
          this.count = 0;
        }
        offset += chunk;
        length -= chunk;
      }
    }

    public override void Close()
    {
      // The remainder is flushed before the footer so every segment precedes it.
      if (this.count != 0)
        AsnOctetString.WriteSegment(this.writer, this.buffer, 0, this.count);
      this.owner.WriteFooter();
      base.Close();
    }
  }
}
