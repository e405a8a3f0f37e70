/// <summary>
/// Holds three flags, two byte buffers and two integer offsets as plain get and set pairs, with no
/// validation. Flags start false and offsets start at zero. The constructor gives each buffer four
/// zeroed bytes, so both getters return non-null arrays until a setter replaces them. Setters store
/// the array reference passed in, so the caller and this object share it.
/// </summary>
internal sealed class StreamKeyState
{
	private bool firstFlag;

	private bool secondFlag;

	private bool thirdFlag;

	private byte[] firstBuffer;

	private byte[] secondBuffer;

	private int firstOffset;

	private int secondOffset;

	public StreamKeyState()
	{
		byte[] first = new byte[4];
		SetFirstBuffer(first);
		byte[] second = new byte[4];
		SetSecondBuffer(second);
	}

	public bool GetFirstFlag()
	{
		return firstFlag;
	}

	public void SetFirstFlag(bool value)
	{
		firstFlag = value;
	}

	public bool GetSecondFlag()
	{
		return secondFlag;
	}

	public void SetSecondFlag(bool value)
	{
		secondFlag = value;
	}

	public bool GetThirdFlag()
	{
		return thirdFlag;
	}

	public void SetThirdFlag(bool value)
	{
		thirdFlag = value;
	}

	public byte[] GetFirstBuffer()
	{
		return firstBuffer;
	}

	public void SetFirstBuffer(byte[] value)
	{
		firstBuffer = value;
	}

	public byte[] GetSecondBuffer()
	{
		return secondBuffer;
	}

	public void SetSecondBuffer(byte[] value)
	{
		secondBuffer = value;
	}

	public int GetFirstOffset()
	{
		return firstOffset;
	}

	public void SetFirstOffset(int value)
	{
		firstOffset = value;
	}

	public int GetSecondOffset()
	{
		return secondOffset;
	}

	public void SetSecondOffset(int value)
	{
		secondOffset = value;
	}
}
