/// <summary>
/// Carries codec settings and working buffers for an image record whose GammaKind goes to the base
/// type. These are the frame width and height as 16-bit values, luma and chroma tables, a scan
/// order, a chunk size and eight byte buffers. Each member is a plain field with a getter and a
/// setter, and nothing here allocates, sizes or checks the arrays, so whoever sets a buffer is
/// responsible for its length and contents. The getters return the stored arrays themselves, so a
/// write through a returned array is seen by every holder of this object.
/// </summary>
internal sealed class ImageCodecState : EntityRecord4
{
	private short frameWidth;

	private short frameHeight;

	private byte[] lumaTable;

	private byte[] chromaTable;

	private byte[] scanOrder;

	private byte[] inputBuffer;

	private byte[] outputBuffer;

	private byte[] workBuffer;

	private byte[] previousBuffer;

	private byte[] tempBuffer;

	private byte[] indexBuffer;

	private byte[] maskBuffer;

	private byte[] paletteBuffer;

	/// <summary>
	/// Stays 2048 until SetChunkSize replaces it. As a short, it cannot exceed 32767.
	/// </summary>
	private short chunkSize = 2048;

	public ImageCodecState(GammaKind kind)
		: base(kind)
	{
	}

	public short GetChunkSize()
	{
		return chunkSize;
	}

	/// <summary>
	/// No range check is made, so zero or negative sizes are stored as given.
	/// </summary>
	public void SetChunkSize(short value)
	{
		chunkSize = value;
	}

	public short GetFrameWidth()
	{
		return frameWidth;
	}

	public void SetFrameWidth(short value)
	{
		frameWidth = value;
	}

	public short GetFrameHeight()
	{
		return frameHeight;
	}

	public void SetFrameHeight(short value)
	{
		frameHeight = value;
	}

	public byte[] GetLumaTable()
	{
		return lumaTable;
	}

	public void SetLumaTable(byte[] value)
	{
		lumaTable = value;
	}

	public byte[] GetChromaTable()
	{
		return chromaTable;
	}

	public void SetChromaTable(byte[] value)
	{
		chromaTable = value;
	}

	public byte[] GetScanOrder()
	{
		return scanOrder;
	}

	public void SetScanOrder(byte[] value)
	{
		scanOrder = value;
	}

	public byte[] GetInputBuffer()
	{
		return inputBuffer;
	}

	public void SetInputBuffer(byte[] value)
	{
		inputBuffer = value;
	}

	public byte[] GetOutputBuffer()
	{
		return outputBuffer;
	}

	public void SetOutputBuffer(byte[] value)
	{
		outputBuffer = value;
	}

	public byte[] GetWorkBuffer()
	{
		return workBuffer;
	}

	public void SetWorkBuffer(byte[] value)
	{
		workBuffer = value;
	}

	public byte[] GetPreviousBuffer()
	{
		return previousBuffer;
	}

	public void SetPreviousBuffer(byte[] value)
	{
		previousBuffer = value;
	}

	public byte[] GetTempBuffer()
	{
		return tempBuffer;
	}

	public void SetTempBuffer(byte[] value)
	{
		tempBuffer = value;
	}

	public byte[] GetIndexBuffer()
	{
		return indexBuffer;
	}

	public void SetIndexBuffer(byte[] value)
	{
		indexBuffer = value;
	}

	public byte[] GetMaskBuffer()
	{
		return maskBuffer;
	}

	public void SetMaskBuffer(byte[] value)
	{
		maskBuffer = value;
	}

	public byte[] GetPaletteBuffer()
	{
		return paletteBuffer;
	}

	public void SetPaletteBuffer(byte[] value)
	{
		paletteBuffer = value;
	}
}
