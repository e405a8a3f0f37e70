internal sealed partial class PredictionTables {
	private byte[] scratchBuffer;
	private byte fillValue;
	private byte[][][][] coefficientBytes;
	/// <summary>
	/// Shape 4 x 8 x 3 x 11, zero-filled by InitLongTable.
	/// </summary>
	private long[][][][] longTable;
	/// <summary>
	/// Shape 4 x 8 x 3 x 68, zero-filled by InitIntTableA.
	/// </summary>
	private int[][][][] intTableA;
	/// <summary>
	/// Shape 4 x 16 x 3 x 68, zero-filled by InitIntTableB.
	/// </summary>
	private int[][][][] intTableB;
	private bool isReady;
	private int currentIndex;
	private bool isInitialized;

	/// <summary>
	/// Builds every table before setting isReady, so a true isReady means the arrays are allocated.
	/// isInitialized is false, and fillValue and currentIndex keep their default of 0.
	/// </summary>
	public PredictionTables() {
		SetIsInitialized(false);
		SetScratchBuffer(new byte[3]);
		// The three scratch bytes start as 255 rather than 0.
		MathUtils.FillArray<byte>(GetScratchBuffer(), (byte) 255);
		InitLongTable();
		InitIntTableA();
		InitIntTableB();
		InitCoefficientBytes();
		SetIsReady(true);
	}

	public byte[] GetScratchBuffer()
	{
		return scratchBuffer;
	}

	public void SetScratchBuffer(byte[] value)
	{
		scratchBuffer = value;
	}

	public byte GetFillValue()
	{
		return fillValue;
	}

	public void SetFillValue(byte value)
	{
		fillValue = value;
	}

	/// <summary>
	/// Each getter returns the stored array itself, so writes through it change this instance's
	/// tables. Setters replace an array without checking its shape.
	/// </summary>
	public byte[][][][] GetCoefficientBytes()
	{
		return coefficientBytes;
	}

	public void SetCoefficientBytes(byte[][][][] value)
	{
		coefficientBytes = value;
	}

	public long[][][][] GetLongTable()
	{
		return longTable;
	}

	public void SetLongTable(long[][][][] value)
	{
		longTable = value;
	}

	public int[][][][] GetIntTableA()
	{
		return intTableA;
	}

	public void SetIntTableA(int[][][][] value)
	{
		intTableA = value;
	}

	public int[][][][] GetIntTableB()
	{
		return intTableB;
	}

	public void SetIntTableB(int[][][][] value)
	{
		intTableB = value;
	}

	public bool GetIsReady()
	{
		return isReady;
	}

	public void SetIsReady(bool value)
	{
		isReady = value;
	}

	public int GetCurrentIndex()
	{
		return currentIndex;
	}

	public void SetCurrentIndex(int value)
	{
		currentIndex = value;
	}

	public bool GetIsInitialized()
	{
		return isInitialized;
	}

	public void SetIsInitialized(bool value)
	{
		isInitialized = value;
	}

	private void InitIntTableA()
	{
		SetIntTableA(new int[4][][][]);
		// Loop bounds are read back from the arrays just allocated, so changing a dimension needs
		// only the new allocation size.
		for (int i = 0; i < GetIntTableA().Length; i++)
		{
			GetIntTableA()[i] = new int[8][][];
			for (int j = 0; j < GetIntTableA()[i].Length; j++)
			{
				GetIntTableA()[i][j] = new int[3][];
				for (int k = 0; k < GetIntTableA()[i][j].Length; k++)
				{
					GetIntTableA()[i][j][k] = new int[68];
				}
			}
		}
	}

	private void InitIntTableB()
	{
		SetIntTableB(new int[4][][][]);
		for (int i = 0; i < GetIntTableB().Length; i++)
		{
			GetIntTableB()[i] = new int[16][][];
			for (int j = 0; j < GetIntTableB()[i].Length; j++)
			{
				GetIntTableB()[i][j] = new int[3][];
				for (int k = 0; k < GetIntTableB()[i][j].Length; k++)
				{
					GetIntTableB()[i][j][k] = new int[68];
				}
			}
		}
	}

	/// <summary>
	/// Uses fixed loop bounds of 4, 8 and 3, which must stay equal to the allocation sizes in this
	/// method.
	/// </summary>
	private void InitLongTable()
	{
		SetLongTable(new long[4][][][]);
		for (int i = 0; i < 4; i++)
		{
			GetLongTable()[i] = new long[8][][];
			for (int j = 0; j < 8; j++)
			{
				GetLongTable()[i][j] = new long[3][];
				for (int k = 0; k < 3; k++)
				{
					GetLongTable()[i][j][k] = new long[11];
				}
			}
		}
	}
}
