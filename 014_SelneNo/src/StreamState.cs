/*
 * Plain holder for a header table, a byte buffer with an int position, a one-byte state and an
 * array of blocks; each setter stores its value as given, without checks.
 */
#pragma warning disable

sealed class StreamState
{
	private EntryTable3 header;

	private byte[] buffer;

	private int position;

	private byte state;

	private BinaryTableData[] blocks;

	public EntryTable3 GetHeader()
	{
		return header;
	}

	public void SetHeader(EntryTable3 value)
	{
		header = value;
	}

	public byte[] GetBuffer()
	{
		return buffer;
	}

	/// <summary>
	/// The array is kept by reference, so later changes the caller makes to it show through
	/// GetBuffer.
	/// </summary>
	public void SetBuffer(byte[] value)
	{
		buffer = value;
	}

	public int GetPosition()
	{
		return position;
	}

	public void SetPosition(int value)
	{
		position = value;
	}

	public byte GetState()
	{
		return state;
	}

	public void SetState(byte value)
	{
		state = value;
	}

	public BinaryTableData[] GetBlocks()
	{
		return blocks;
	}

	public void SetBlocks(BinaryTableData[] value)
	{
		blocks = value;
	}
}
