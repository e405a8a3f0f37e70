internal sealed partial class CodingContext
{
	private byte[] outputBuffer;
	private byte mode;
	private byte[][][][] byteTable;
	private long[][][][] costTable;
	private int[][][][] predictionTables;
	private int[][][][] modeTables;
	/// <summary>
	/// active and ready are separate flags; the constructor leaves ready false and active true.
	/// </summary>
	private bool active;
	private int count;
	private bool ready;

	/// <summary>
	/// Starts with a three-byte output buffer filled with 0xFF and allocates the tables. Only after
	/// that does it mark itself active.
	/// </summary>
	public CodingContext()
	{
		this.SetReady(false);
		this.SetOutputBuffer(new byte[3]);
		MathUtil3.FillArray(this.GetOutputBuffer(), byte.MaxValue);
		this.InitializeCostTable();
		this.InitializePredictionTables();
		this.InitializeModeTables();
		this.InitializeByteTable();
		this.SetActive(true);
	}

	/// <summary>
	/// The getters return the stored arrays themselves, so edits made through them change this
	/// context's state.
	/// </summary>
	public byte[] GetOutputBuffer()
	{
		return this.outputBuffer;
	}

	public void SetOutputBuffer(byte[] value)
	{
		this.outputBuffer = value;
	}

	public byte GetMode()
	{
		return this.mode;
	}

	public void SetMode(byte value)
	{
		this.mode = value;
	}

	public byte[][][][] GetByteTable()
	{
		return this.byteTable;
	}

	public void SetByteTable(byte[][][][] value)
	{
		this.byteTable = value;
	}

	public long[][][][] GetCostTable()
	{
		return this.costTable;
	}

	public void SetCostTable(long[][][][] value)
	{
		this.costTable = value;
	}

	public int[][][][] GetPredictionTables()
	{
		return this.predictionTables;
	}

	public void SetPredictionTables(int[][][][] value)
	{
		this.predictionTables = value;
	}

	public int[][][][] GetModeTables()
	{
		return this.modeTables;
	}

	public void SetModeTables(int[][][][] value)
	{
		this.modeTables = value;
	}

	public bool IsActive()
	{
		return this.active;
	}

	public void SetActive(bool value)
	{
		this.active = value;
	}

	public int GetCount()
	{
		return this.count;
	}

	public void SetCount(int value)
	{
		this.count = value;
	}

	public bool IsReady()
	{
		return this.ready;
	}

	public void SetReady(bool value)
	{
		this.ready = value;
	}

	/// <summary>
	/// Prediction tables are 4x8x3 arrays of 68 ints each, all zero after allocation.
	/// </summary>
	private void InitializePredictionTables()
	{
		this.SetPredictionTables(new int[4][][][]);
		for (int i = 0; i < this.GetPredictionTables().Length; i++)
		{
			this.GetPredictionTables()[i] = new int[8][][];
			for (int j = 0; j < this.GetPredictionTables()[i].Length; j++)
			{
				this.GetPredictionTables()[i][j] = new int[3][];
				for (int k = 0; k < this.GetPredictionTables()[i][j].Length; k++)
				{
					this.GetPredictionTables()[i][j][k] = new int[68];
				}
			}
		}
	}

	/// <summary>
	/// Mode tables have the same shape except for 16 in the second dimension: 4x16x3x68.
	/// </summary>
	private void InitializeModeTables()
	{
		this.SetModeTables(new int[4][][][]);
		for (int i = 0; i < this.GetModeTables().Length; i++)
		{
			this.GetModeTables()[i] = new int[16][][];
			for (int j = 0; j < this.GetModeTables()[i].Length; j++)
			{
				this.GetModeTables()[i][j] = new int[3][];
				for (int k = 0; k < this.GetModeTables()[i][j].Length; k++)
				{
					this.GetModeTables()[i][j][k] = new int[68];
				}
			}
		}
	}

	/// <summary>
	/// The cost table is 4x8x3 arrays of 11 longs. Its loops use fixed bounds that must match these
	/// allocation sizes.
	/// </summary>
	private void InitializeCostTable()
	{
		this.SetCostTable(new long[4][][][]);
		for (int i = 0; i < 4; i++)
		{
			this.GetCostTable()[i] = new long[8][][];
			for (int j = 0; j < 8; j++)
			{
				this.GetCostTable()[i][j] = new long[3][];
				for (int k = 0; k < 3; k++)
				{
					this.GetCostTable()[i][j][k] = new long[11];
				}
			}
		}
	}
}
