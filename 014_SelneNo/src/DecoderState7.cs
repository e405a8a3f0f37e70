internal sealed partial class DecoderState7
{
	/// <summary>
	/// Six tables of four 16-entry short arrays; the constructor fills every slot, so none is null
	/// afterwards.
	/// </summary>
	private short[][][] blockTables;

	private short[] scratch;

	private byte[][] keyBytes;

	private byte[] headerBytes;

	private byte[] outputBuffer;

	/// <summary>
	/// Unlike the other buffers, segments is not allocated by the constructor and stays null until
	/// SetSegments is called.
	/// </summary>
	private RgbTriple[] segments;

	private int frameIndex;

	/// <summary>
	/// Allocates every fixed-size buffer up front: 9 header bytes, 6×4×16 shorts, a 16-short
	/// scratch array, six 4-byte key arrays and a 672-byte output buffer. The setters replace whole
	/// arrays without checking their lengths.
	/// </summary>
	public DecoderState7()
	{
		byte[] array = new byte[9];
		SetHeaderBytes(array);
		short[][][] array2 = new short[6][][];
		SetBlockTables(array2);
		for (int i = 0; i < GetBlockTables().Length; i++)
		{
			GetBlockTables()[i] = new short[4][];
			for (int j = 0; j < GetBlockTables()[i].Length; j++)
			{
				GetBlockTables()[i][j] = new short[16];
			}
		}
		SetScratch(new short[16]);
		SetKeyBytes(new byte[6][]);
		for (int k = 0; k < GetKeyBytes().Length; k++)
		{
			GetKeyBytes()[k] = new byte[4];
		}
		SetOutputBuffer(new byte[672]);
	}

	public short[][][] GetBlockTables()
	{
		return this.blockTables;
	}

	public void SetBlockTables(short[][][] value)
	{
		this.blockTables = value;
	}

	public short[] GetScratch()
	{
		return this.scratch;
	}

	public void SetScratch(short[] value)
	{
		this.scratch = value;
	}

	public byte[][] GetKeyBytes()
	{
		return this.keyBytes;
	}

	public void SetKeyBytes(byte[][] value)
	{
		this.keyBytes = value;
	}

	public byte[] GetHeaderBytes()
	{
		return this.headerBytes;
	}

	public void SetHeaderBytes(byte[] value)
	{
		this.headerBytes = value;
	}

	public byte[] GetOutputBuffer()
	{
		return this.outputBuffer;
	}

	public void SetOutputBuffer(byte[] value)
	{
		this.outputBuffer = value;
	}

	public RgbTriple[] GetSegments()
	{
		return this.segments;
	}

	public void SetSegments(RgbTriple[] value)
	{
		this.segments = value;
	}

	public int GetFrameIndex()
	{
		return this.frameIndex;
	}

	public void SetFrameIndex(int value)
	{
		this.frameIndex = value;
	}
}
