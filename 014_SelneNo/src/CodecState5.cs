internal sealed partial class CodecState5
{
	/// <summary>
	/// Three bytes, each set to byte.MaxValue (255) by the constructor through MathUtil.Fill.
	/// </summary>
	private byte[] buffer;

	private byte marker;

	private byte[][][][] byteTable;

	private long[][][][] longTable;

	/// <summary>
	/// Jagged table sized 4 by 8 by 3 by 68; new int arrays start at zero, so all 6528 cells begin
	/// as 0.
	/// </summary>
	private int[][][][] primaryTable;

	/// <summary>
	/// Same shape as the primary table except that the second dimension is 16, giving 4 by 16 by 3
	/// by 68 = 13056 zeroed cells.
	/// </summary>
	private int[][][][] secondaryTable;

	private bool initialized;

	private int counter;

	private bool enabled;

	/// <summary>
	/// Tables are allocated before InitializeState runs, and initialized is set true only as the
	/// last step, so it stays false if any earlier step throws.
	/// </summary>
	public CodecState5()
	{
		this.SetEnabled(false);
		this.SetBuffer(new byte[3]);
		MathUtil.Fill<byte>(this.GetBuffer(), byte.MaxValue);
		this.InitializeLongTable();
		this.InitializePrimaryTable();
		this.InitializeSecondaryTable();
		this.InitializeState();
		this.SetInitialized(true);
	}

	/// <summary>
	/// Returns the array reference itself, so writes by callers change this object's buffer.
	/// </summary>
	public byte[] GetBuffer()
	{
		return this.buffer;
	}

	public void SetBuffer(byte[] value)
	{
		this.buffer = value;
	}

	public byte GetMarker()
	{
		return this.marker;
	}

	public void SetMarker(byte value)
	{
		this.marker = value;
	}

	/// <summary>
	/// Like the other table getters, this hands out the live array rather than a copy.
	/// </summary>
	public byte[][][][] GetByteTable()
	{
		return this.byteTable;
	}

	public void SetByteTable(byte[][][][] value)
	{
		this.byteTable = value;
	}

	public long[][][][] GetLongTable()
	{
		return this.longTable;
	}

	public void SetLongTable(long[][][][] value)
	{
		this.longTable = value;
	}

	public int[][][][] GetPrimaryTable()
	{
		return this.primaryTable;
	}

	public void SetPrimaryTable(int[][][][] value)
	{
		this.primaryTable = value;
	}

	public int[][][][] GetSecondaryTable()
	{
		return this.secondaryTable;
	}

	public void SetSecondaryTable(int[][][][] value)
	{
		this.secondaryTable = value;
	}

	public bool GetInitialized()
	{
		return this.initialized;
	}

	public void SetInitialized(bool value)
	{
		this.initialized = value;
	}

	public int GetCounter()
	{
		return this.counter;
	}

	public void SetCounter(int value)
	{
		this.counter = value;
	}

	public bool GetEnabled()
	{
		return this.enabled;
	}

	public void SetEnabled(bool value)
	{
		this.enabled = value;
	}

	private void InitializePrimaryTable()
	{
		this.SetPrimaryTable(new int[4][][][]);
		// The loop bounds read each array's Length, so resizing an allocation needs no loop
		// change.
		for (int i = 0; i < this.GetPrimaryTable().Length; i++)
		{
			this.GetPrimaryTable()[i] = new int[8][][];
			for (int j = 0; j < this.GetPrimaryTable()[i].Length; j++)
			{
				this.GetPrimaryTable()[i][j] = new int[3][];
				for (int k = 0; k < this.GetPrimaryTable()[i][j].Length; k++)
				{
					this.GetPrimaryTable()[i][j][k] = new int[68];
				}
			}
		}
	}

	private void InitializeSecondaryTable()
	{
		this.SetSecondaryTable(new int[4][][][]);
		for (int i = 0; i < this.GetSecondaryTable().Length; i++)
		{
			this.GetSecondaryTable()[i] = new int[16][][];
			for (int j = 0; j < this.GetSecondaryTable()[i].Length; j++)
			{
				this.GetSecondaryTable()[i][j] = new int[3][];
				for (int k = 0; k < this.GetSecondaryTable()[i][j].Length; k++)
				{
					this.GetSecondaryTable()[i][j][k] = new int[68];
				}
			}
		}
	}

	/// <summary>
	/// Sized 4 by 8 by 3 by 11 (1056 longs); the loops use literal bounds that must match these
	/// allocation sizes.
	/// </summary>
	private void InitializeLongTable()
	{
		this.SetLongTable(new long[4][][][]);
		for (int i = 0; i < 4; i++)
		{
			this.GetLongTable()[i] = new long[8][][];
			for (int j = 0; j < 8; j++)
			{
				this.GetLongTable()[i][j] = new long[3][];
				for (int k = 0; k < 3; k++)
				{
					this.GetLongTable()[i][j][k] = new long[11];
				}
			}
		}
	}
}
