internal sealed class ArithmeticDecoderState
{
	private	uint _maxbits;

	private	uint _maxmaxcode;

	private	uint _nextCode;

	private	uint _maxcode;

	private	uint _freeEntry;

	private	uint _nextData;

	private	uint _offset;

	private	ArithmeticDecoderState.CodingEntry[] _codeTable;

	private	uint _restCode;

	private	int _nextBits;

	private	uint[] _rightBits;

	private	uint[] _stackP;

	private	int _stackSize;

	public ArithmeticDecoderState()
	{
		SetCodeTable(new ArithmeticDecoderState.CodingEntry[97]);
		SetRightBits(new uint[33]);
		SetStackP(new uint[33]);
		for (int i = 0; i < GetCodeTable().Length; i++)
		{
			GetCodeTable()[i] = default(ArithmeticDecoderState.CodingEntry);
		}
	}

	/// <summary>
	/// Gets _nextCode.
	/// </summary>
	public uint GetNextCode()
	{
		return _nextCode;
	}

	/// <summary>
	/// Sets _nextCode.
	/// </summary>
	public void SetNextCode(uint value)
	{
		_nextCode = value;
	}

	/// <summary>
	/// Gets _maxbits.
	/// </summary>
	public uint GetMaxbits()
	{
		return _maxbits;
	}

	/// <summary>
	/// Sets _maxbits.
	/// </summary>
	public void SetMaxbits(uint value)
	{
		_maxbits = value;
	}

	/// <summary>
	/// Gets _maxmaxcode.
	/// </summary>
	public uint GetMaxmaxcode()
	{
		return _maxmaxcode;
	}

	/// <summary>
	/// Sets _maxmaxcode.
	/// </summary>
	public void SetMaxmaxcode(uint value)
	{
		_maxmaxcode = value;
	}

	/// <summary>
	/// Gets _maxcode.
	/// </summary>
	public uint GetMaxcode()
	{
		return _maxcode;
	}

	/// <summary>
	/// Sets _maxcode.
	/// </summary>
	public void SetMaxcode(uint value)
	{
		_maxcode = value;
	}

	/// <summary>
	/// Gets _freeEntry.
	/// </summary>
	public uint GetFreeEntry()
	{
		return _freeEntry;
	}

	/// <summary>
	/// Sets _freeEntry.
	/// </summary>
	public void SetFreeEntry(uint value)
	{
		_freeEntry = value;
	}

	/// <summary>
	/// Gets _nextData.
	/// </summary>
	public uint GetNextData()
	{
		return _nextData;
	}

	/// <summary>
	/// Sets _nextData.
	/// </summary>
	public void SetNextData(uint value)
	{
		_nextData = value;
	}

	/// <summary>
	/// Gets _offset.
	/// </summary>
	public uint GetOffset()
	{
		return _offset;
	}

	/// <summary>
	/// Sets _offset.
	/// </summary>
	public void SetOffset(uint value)
	{
		_offset = value;
	}

	/// <summary>
	/// Gets _codeTable.
	/// </summary>
	public ArithmeticDecoderState.CodingEntry[] GetCodeTable()
	{
		return _codeTable;
	}

	/// <summary>
	/// Sets _codeTable.
	/// </summary>
	public void SetCodeTable(ArithmeticDecoderState.CodingEntry[] value)
	{
		_codeTable = value;
	}

	/// <summary>
	/// Gets _restCode.
	/// </summary>
	public uint GetRestCode()
	{
		return _restCode;
	}

	/// <summary>
	/// Sets _restCode.
	/// </summary>
	public void SetRestCode(uint value)
	{
		_restCode = value;
	}

	/// <summary>
	/// Gets _nextBits.
	/// </summary>
	public int GetNextBits()
	{
		return _nextBits;
	}

	/// <summary>
	/// Sets _nextBits.
	/// </summary>
	public void SetNextBits(int value)
	{
		_nextBits = value;
	}

	/// <summary>
	/// Gets _rightBits.
	/// </summary>
	public uint[] GetRightBits()
	{
		return _rightBits;
	}

	/// <summary>
	/// Sets _rightBits.
	/// </summary>
	public void SetRightBits(uint[] value)
	{
		_rightBits = value;
	}

	/// <summary>
	/// Gets _stackP.
	/// </summary>
	public uint[] GetStackP()
	{
		return _stackP;
	}

	/// <summary>
	/// Sets _stackP.
	/// </summary>
	public void SetStackP(uint[] value)
	{
		_stackP = value;
	}

	/// <summary>
	/// Gets _stackSize.
	/// </summary>
	public int GetStackSize()
	{
		return _stackSize;
	}

	/// <summary>
	/// Sets _stackSize.
	/// </summary>
	public void SetStackSize(int value)
	{
		_stackSize = value;
	}

	public struct CodingEntry
	{
		public int threshold;

		public int limit;
	}
}
