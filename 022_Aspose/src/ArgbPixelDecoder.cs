using System.Collections.Generic;

/// <summary>
/// Decodes packed rows into ARGB ints; each pixel's bytes come from the processor, so the processor
/// decides the pixel width and byte order.
/// </summary>
internal sealed class ArgbPixelDecoder : PackedBitReader
{
	private readonly IBufferProcessor processor;

	/// <summary>Passes information as constructor parameters.</summary>
	/// <param name="pixelSize">Pixel size in bits.</param>
	/// <param name="width">Image width.</param>
	/// <param name="height">Image height.</param>
	/// <param name="rect">Image rectangle.</param>
	/// <param name="processor">Processor that reads the bytes of each pixel.</param>
	public ArgbPixelDecoder(int pixelSize, int width, int height, Aspose.PSD.Rectangle rect, IBufferProcessor processor) : base(pixelSize, width, height, rect)
	{
		this.processor = processor;
	}

	/// <summary>Reads ARGB pixels from the buffer.</summary>
	/// <param name="target">Target pixel array.</param>
	/// <param name="targetIndex">Index in the target array to write to.</param>
	/// <param name="buffer">Data buffer.</param>
	/// <param name="bufferOffset">Offset in buffer.</param>
	/// <param name="index">Index in image array.</param>
	/// <param name="count">Count of pixels to read.</param>
	protected override void EmitRun(object target, ref int targetIndex, IList<byte> buffer, int bufferOffset, int index, int count)
	{
		int[] pixels = (int[])target;
		for (int i = 0; i < count; i++)
		{
			byte[] bytes = processor.Process(buffer, ref bufferOffset);
			// The processor yields bytes as R, G, B, A; alpha sits at index 3 but goes to the top
			// byte. Example: bytes {0x10,0x20,0x30,0xFF} give 0xFF102030.
			int alpha = bytes[3] << 24;
			int red = bytes[0] << 16;
			int green = bytes[1] << 8;
			int blue = bytes[2] << 0;
			int argb = alpha | red | green | blue;
			pixels[targetIndex++] = argb;
		}
	}

	/// <summary>
	/// Lets the processor reset any per-row state before the first run of a row.
	/// </summary>
	protected override void BeginRow()
	{
		processor.BeginRow();
	}

	/// <summary>Passes row bytes to the processor.</summary>
	/// <param name="buffer">Data buffer.</param>
	/// <param name="offset">Buffer offset.</param>
	/// <param name="count">Bytes count.</param>
	/// <param name="byteOffset">Byte offset for bit operation.</param>
	protected override void EmitRowBytes(IList<byte> buffer, int offset, int count, int byteOffset)
	{
		processor.Process(buffer, offset, count, byteOffset);
	}
}
