/*
 * Frames bytes written to an underlying stream as tagged records. Each record starts with a header
 * byte holding a kind tag, followed by an old-style length field, a new-style variable length, or
 * an open-ended marker. When a constructor chooses open-ended output, WriteHeader runs before
 * partialBuffer is set, so the header goes straight to the stream. Every later Write or WriteByte
 * is then staged in partialBuffer and sent out as power-of-two blocks. FlushPartial writes the
 * tail, either from ClearBuffer or during Dispose, and Dispose also flushes and disposes the
 * wrapped stream.
 */
using System;
using System.Diagnostics;
using System.IO;

internal sealed class BlockStreamWriter : BinaryStreamBase
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Stream output;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool useOldFormat;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private byte[] partialBuffer;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int partialBufferLength;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int partialPower;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int partialOffset;

    public BlockStreamWriter(Stream stream)
      : this(stream, false)
    {
    }

    public BlockStreamWriter(Stream stream, bool preferNewFormat)
    {
      this.output = stream ?? throw new ArgumentNullException(StringTable.GetString(1246076588));
      // The one-argument constructor passes false here, so its WriteTaggedBytes calls produce
      // old-style headers.
      this.useOldFormat = !preferNewFormat;
    }

    public BlockStreamWriter(Stream stream, ChunkKind2 kind)
    {
      this.output = stream ?? throw new ArgumentNullException(StringTable.GetString(1246076569));
      this.WriteHeader(kind, true, true, 0L);
    }

    public BlockStreamWriter(Stream stream, ChunkKind2 kind, long length, bool oldFormat)
    {
      this.output = stream ?? throw new ArgumentNullException(StringTable.GetString(1246076566));
      // Lengths above uint.MaxValue don't fit a four-byte length field, so the record becomes
      // open-ended with a 65536-byte (2^16) buffer.
      if (length > (long) uint.MaxValue)
      {
        this.WriteHeader(kind, false, true, 0L);
        this.partialBufferLength = 65536;
        this.partialBuffer = new byte[this.partialBufferLength];
        this.partialPower = 16;
        this.partialOffset = 0;
      }
      else
        this.WriteHeader(kind, oldFormat, false, length);
    }

    public BlockStreamWriter(Stream stream, ChunkKind2 kind, long length)
    {
      this.output = stream ?? throw new ArgumentNullException(StringTable.GetString(1246076547));
      this.WriteHeader(kind, false, false, length);
    }

    public BlockStreamWriter(Stream stream, ChunkKind2 kind, byte[] buffer)
    {
      this.output = stream ?? throw new ArgumentNullException(StringTable.GetString(1246076536));
      this.WriteHeader(kind, false, true, 0L);
      this.partialBuffer = buffer;
      uint size = (uint) this.partialBuffer.Length;
      this.partialPower = 0;
      // Finds the largest power of two not above the buffer length by shifting down to 1. A
      // 5000-byte buffer takes 12 shifts, so blocks are 4096 bytes and the rest of the buffer goes
      // unused.
      while (size != 1U)
      {
        size >>= 1;
        ++this.partialPower;
      }
      // Keeps 1 << partialPower within the positive int range.
      if (this.partialPower > 30)
        throw new IOException(StringTable.GetString(1246076533));
      this.partialBufferLength = 1 << this.partialPower;
      this.partialOffset = 0;
    }

    internal static BlockStreamWriter Wrap(Stream stream)
    {
      // An existing writer is returned as is rather than wrapped in another one.
      if (stream is BlockStreamWriter writer)
        return writer;
      return new BlockStreamWriter(stream);
    }

    private void WriteNewLength(long length)
    {
      // Below 192 the length takes one byte. From 192 to 8383 it takes two bytes, with a first
      // byte of 192 to 223. Anything larger is written as 255 followed by four big-endian bytes.
      if (length < 192L)
      {
        this.output.WriteByte((byte) length);
      }
      else
      {
        if (length <= 8383L)
        {
          // Example: 1000 becomes 808, written as 195 (3 + 192) and then 40 (808 & 255).
          length -= 192L;
          this.output.WriteByte((byte) ((byte) (length >> 8 & (long) byte.MaxValue) + (byte) 192));
          this.output.WriteByte((byte) length);
        }
        else
        {
          this.output.WriteByte(byte.MaxValue);
          this.output.WriteByte((byte) (length >> 24));
          this.output.WriteByte((byte) (length >> 16));
          this.output.WriteByte((byte) (length >> 8));
          this.output.WriteByte((byte) length);
        }
      }
    }

    private void WriteHeader(ChunkKind2 kind, bool oldFormat, bool partial, long length)
    {
      int header = 128;
      // An open record in progress is closed first, and its buffer is dropped, so the header bytes
      // below, sent through WriteByte, go straight to the stream.
      if (this.partialBuffer != null)
      {
        this.FlushPartial();
        this.partialBuffer = (byte[]) null;
      }
      int tag = (int) kind;
      // Old style can only hold tags 0 to 15, shifted into bits 2 to 5. Larger tags fall through
      // to the new style.
      if (tag <= 15 & oldFormat)
      {
        int oldHeader = header | tag << 2;
        if (partial)
        {
          // Length type 3 marks a record with no stated length.
          this.WriteByte((byte) (oldHeader | 3));
        }
        else
        {
          // Length types 0, 1 and 2 select one, two or four big-endian length bytes.
          if (length <= (long) byte.MaxValue)
          {
            this.WriteByte((byte) oldHeader);
            this.WriteByte((byte) length);
          }
          else
          {
            if (length <= (long) ushort.MaxValue)
            {
              this.WriteByte((byte) (oldHeader | 1));
              this.WriteByte((byte) (length >> 8));
            }
            else
            {
              this.WriteByte((byte) (oldHeader | 2));
              this.WriteByte((byte) (length >> 24));
              this.WriteByte((byte) (length >> 16));
              this.WriteByte((byte) (length >> 8));
            }
            // Low byte shared by the two-byte and four-byte cases.
            this.WriteByte((byte) length);
          }
        }
      }
      else
      {
        // New style sets bits 7 and 6 and ORs the tag into the low bits.
        int newHeader = header | 64 | tag;
        this.WriteByte((byte) newHeader);
        if (partial)
          this.partialOffset = 0;
        else
          this.WriteNewLength(length);
      }
    }

    private void WritePartialBlock()
    {
      // The marker 224 | power states a block length of 2^power. For example, power 16 gives 240,
      // followed by 65536 bytes.
      this.output.WriteByte((byte) (224 | this.partialPower));
      this.output.Write(this.partialBuffer, 0, this.partialBufferLength);
      this.partialOffset = 0;
    }

    private void FlushPartial()
    {
      // The final piece carries an ordinary length, possibly zero, which ends the open-ended
      // record.
      this.WriteNewLength((long) this.partialOffset);
      this.output.Write(this.partialBuffer, 0, this.partialOffset);
      this.partialOffset = 0;
    }

    private void BufferBytes(byte[] buffer, int offset, int count)
    {
      StreamUtilities.ValidateRange(buffer, offset, count);
      // A full buffer is only sent once more data arrives, so the last piece always stays behind
      // for FlushPartial.
      if (this.partialOffset == this.partialBufferLength)
        this.WritePartialBlock();
      if (count <= this.partialBufferLength - this.partialOffset)
      {
        Array.Copy((Array) buffer, offset, (Array) this.partialBuffer, this.partialOffset, count);
        this.partialOffset += count;
      }
      else
      {
        int space = this.partialBufferLength - this.partialOffset;
        Array.Copy((Array) buffer, offset, (Array) this.partialBuffer, this.partialOffset, space);
        int position = offset + space;
        int remaining = count - space;
        this.WritePartialBlock();
        // The strict > keeps the last whole block staged instead of writing it, for the same
        // reason. Example: with 4096-byte blocks, offset 4000 and count 10000, 96 bytes fill the
        // buffer, three blocks go out in total, and 1712 bytes stay staged.
        while (remaining > this.partialBufferLength)
        {
          Array.Copy((Array) buffer, position, (Array) this.partialBuffer, 0, this.partialBufferLength);
          position += this.partialBufferLength;
          remaining -= this.partialBufferLength;
          this.WritePartialBlock();
        }
        Array.Copy((Array) buffer, position, (Array) this.partialBuffer, 0, remaining);
        this.partialOffset = remaining;
      }
    }

    private void BufferByte(byte value)
    {
      // As in BufferBytes, a full buffer is only sent when another byte arrives.
      if (this.partialOffset == this.partialBufferLength)
        this.WritePartialBlock();
      this.partialBuffer[this.partialOffset++] = value;
    }

    public override void Write(byte[] buffer, int offset, int count)
    {
      if (this.partialBuffer != null)
        this.BufferBytes(buffer, offset, count);
      else
        this.output.Write(buffer, offset, count);
    }

    public override void WriteByte(byte value)
    {
      if (this.partialBuffer != null)
        this.BufferByte(value);
      else
        this.output.WriteByte(value);
    }

    /// <summary>
    /// Big-endian order, high byte first, as are the 32-bit and 64-bit variants below.
    /// </summary>
    internal void WriteInt16(short value) => this.WriteBytes(new byte[2]
    {
      (byte) (value >> 8),
      (byte) value
    });

    internal void WriteInt32(int value) => this.WriteBytes(new byte[4]
    {
      (byte) (value >> 24),
      (byte) (value >> 16),
      (byte) (value >> 8),
      (byte) value
    });

    internal void WriteInt64(long value) => this.WriteBytes(new byte[8]
    {
      (byte) (value >> 56),
      (byte) (value >> 48),
      (byte) (value >> 40),
      (byte) (value >> 32),
      (byte) (value >> 24),
      (byte) (value >> 16),
      (byte) (value >> 8),
      (byte) value
    });

    public void WriteValue(ChunkBase value) => value.Encode(this);

    internal void WriteTaggedBytes(ChunkKind2 kind, byte[] data) => this.WriteTaggedBytesWithFlag(kind, data, this.useOldFormat);

    internal void WriteTaggedBytesWithFlag(ChunkKind2 kind, byte[] data, bool oldFormat)
    {
      // Always a definite length, so WriteHeader first closes any open-ended record.
      this.WriteHeader(kind, oldFormat, false, (long) data.Length);
      this.WriteBytes(data);
    }

    public void WriteItem(BinarySerializable item) => item.WriteTo(this);

    public void WriteItems(BinarySerializable[] items)
    {
      for (int index = 0; index < items.Length; ++index)
        items[index].WriteTo(this);
    }

    public override void Flush() => this.output.Flush();

    public void ClearBuffer()
    {
      // Does nothing when no open-ended record is in progress.
      if (this.partialBuffer == null)
        return;
      this.FlushPartial();
      // Zeroes the buffer, including one supplied by the caller, before dropping it. Later writes
      // then go to the stream directly.
      Array.Clear((Array) this.partialBuffer, 0, this.partialBuffer.Length);
      this.partialBuffer = (byte[]) null;
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        // The tail must be written before the stream is flushed and disposed.
        this.ClearBuffer();
        this.output.Flush();
        this.output.Dispose();
      }
      base.Dispose(disposing);
    }
}
