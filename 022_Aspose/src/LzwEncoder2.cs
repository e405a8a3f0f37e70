/*
 * Packs variable-width codes into a byte buffer, least significant bit first, and writes them to
 * the sink as length-prefixed blocks of up to 255 data bytes. EmitCode fills the buffer and writes
 * a block whenever the buffer is full. WriteCurrentCode runs the base step, emits the end code,
 * flushes any partial block and leftover bits, writes the end block, and finally asks the sink to
 * flush. The header size reserves bytes at the start of each block.
 */
using Aspose.PSD;
using System;

internal class LzwEncoder2 : LzwDecoderBase
{
	private readonly int headerSize = 1;
	private readonly long capacity;
	private readonly ChunkedByteArray buffer;
	private int bitCount;
	private int bitBuffer;
	private int position;
	private readonly IPageFlusher sink;
	public LzwEncoder2(IPageFlusher sink, int codeSize) : this(sink, codeSize, 1, default(BitStream), 0, null, -1)
	{
	}
	protected LzwEncoder2(IPageFlusher sink, int codeSize, int headerSize, BitStream bitStream, int offset, Aspose.PSD.IColorPalette palette, int transparentIndex) : base(codeSize, bitStream, offset, palette, transparentIndex)
	{
		if (sink == null)
		{
			throw new System.ArgumentNullException(StringTable.DecodeString(2109576727));
		}
		this.sink = sink;
		this.headerSize = headerSize;
		// The buffer holds headerSize reserved bytes plus 255 data bytes, and position starts just
		// after the header.
		this.buffer = new ChunkedByteArray((long)(255 + this.headerSize));
		this.position = this.headerSize;
		this.capacity = this.buffer.GetLength();
	}
	protected ChunkedByteArray GetBuffer()
	{
		return this.buffer;
	}
	protected IPageFlusher GetSink()
	{
		return this.sink;
	}
	public override void WriteCurrentCode(int value)
	{
		base.WriteCurrentCode(value);
		this.EmitCode(this.GetEndCode());
		if (this.position != this.headerSize)
		{
			if (this.bitCount != 0)
			{
				if (this.position < this.capacity)
				{
					this.buffer[this.position++] = (byte)this.bitBuffer;
					this.WriteDataBlock(this.position - this.headerSize);
				}
				else
				{
					// The buffer is already full, so it is written first and the pending bits then
					// go out as their own small block.
					this.WriteDataBlock(this.position - this.headerSize);
					this.WriteRemainder();
				}
			}
			else
			{
				this.WriteDataBlock(this.position - this.headerSize);
			}
		}
		else if (this.bitCount != 0)
		{
			this.WriteRemainder();
		}
		this.WriteEndBlock();
		this.sink.FlushBlock(value);
	}
	protected override void EmitCode(int code)
	{
		code &= this.GetMaxCode();
		// Example: with 9-bit codes and an empty bit buffer, one code leaves 9 bits pending. One
		// byte is stored and 1 bit carries over to the next code.
		this.bitBuffer |= code << this.bitCount;
		this.bitCount += this.GetCurrentCodeSize();
		while (this.bitCount >= 8)
		{
			if (this.position < this.capacity)
			{
				this.buffer[this.position++] = (byte)this.bitBuffer;
				this.bitBuffer >>= 8;
				this.bitCount -= 8;
			}
			else
			{
				this.WriteDataBlock(this.position - this.headerSize);
				this.position = this.headerSize;
			}
		}
	}
	protected virtual void WriteDataBlock(int length)
	{
		// Byte 0 holds the data length, and length + 1 bytes are written, so the length byte and
		// the data go out together.
		this.buffer[0L] = (byte)length;
		this.sink.WriteAt(this.buffer, length + 1);
	}
	protected virtual void WriteEndBlock()
	{
		this.sink.WriteAt(new ChunkedByteArray(1L), 1L);
	}
	/// <summary>
	/// Writes the final partial byte, prefixed with a length of 1 when blocks have a header.
	/// </summary>
	private void WriteRemainder()
	{
		ChunkedByteArray block;
		if (this.headerSize > 0)
		{
			block = new ChunkedByteArray(2L);
			block[0L] = 1;
			block[1L] = (byte)this.bitBuffer;
		}
		else
		{
			block = new ChunkedByteArray(1L);
			block[0L] = (byte)this.bitBuffer;
		}
		this.sink.WriteAt(block, block.GetLength());
	}
}
