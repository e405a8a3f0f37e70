/// <summary>
/// Packs LZW codes into bytes and writes them to an IPageFlusher in chunks of at most 255 bytes.
/// EmitCode shifts each code into a bit buffer and moves whole bytes into block, writing the block
/// out whenever it fills. WriteCurrentCode ends the stream with the end code, writes the partial
/// block, pads the remaining bits into a final byte, flushes and resets the buffer, bit count and
/// block length.
/// </summary>
internal sealed class LzwEncoder : LzwDecoderBase
{
	private int bitBuffer;

	private int bitCount;

	private byte blockLength;

	private readonly IPageFlusher output;

	private byte[] block = new byte[255];

	public LzwEncoder(IPageFlusher output, int codeSize) : base(codeSize, BitStream.Gif)
	{
		if (output == null)
		{
			throw new System.ArgumentNullException(StringTable.DecodeString(2109631368));
		}
		this.output = output;
	}

	public override void WriteCurrentCode(int code)
	{
		base.WriteCurrentCode(code);
		EmitCode(GetEndCode());
		if (blockLength > 0)
		{
			WriteBlock(blockLength);
		}
		blockLength = 0;
		if (bitCount > 0)
		{
			byte[] array = block;
			byte b = blockLength;
			blockLength = (byte)(b + 1);
			// Leftover bits are left-aligned and zero-padded, so 3 pending bits 101 become the
			// byte 0xA0.
			array[b] = (byte)(bitBuffer << 8 - bitCount);
		}
		ChunkedByteArray chunk = new ChunkedByteArray(block);
		output.WriteAt(chunk, blockLength);
		block = chunk.ToArray();
		output.FlushBlock(code);
		bitCount = 0;
		blockLength = 0;
		bitBuffer = 0;
	}

	protected override int AdjustCodeLimit(int limit)
	{
		return limit - 1;
	}

	protected override void EmitCode(int code)
	{
		// Codes are packed high bit first. With a 9-bit code size and an empty buffer, code 0x1FF
		// leaves 9 bits; the loop then emits 0xFF (the buffer shifted right by 1) and keeps 1 bit.
		bitBuffer = (bitBuffer << GetCurrentCodeSize()) | code;
		bitCount += GetCurrentCodeSize();
		while (bitCount >= 8)
		{
			byte[] array = block;
			byte b = blockLength;
			blockLength = (byte)(b + 1);
			array[b] = (byte)(bitBuffer >> bitCount - 8);
			// A block holds at most 255 bytes, so a full one is written at once and replaced by a
			// fresh array.
			if (blockLength == block.Length)
			{
				WriteBlock(blockLength);
				block = new byte[255];
				blockLength = 0;
			}
			bitCount -= 8;
		}
	}

	private void WriteBlock(byte length)
	{
		ChunkedByteArray chunk = new ChunkedByteArray(block);
		output.WriteAt(chunk, length);
		block = chunk.ToArray();
	}
}
