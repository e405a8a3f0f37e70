/// <summary>
/// Carries block data, an offset table, a block count, raw bytes and a block size through plain
/// getter and setter pairs. Nothing here checks or derives these values, so keeping them consistent
/// with each other is left to the code that fills them.
/// </summary>
internal sealed class TiffBlockState
{
	#region Properties

	private BlockData _blockData;
	private BlockOffsetTable _blockOffsets;
	private uint _blockCount;
	private byte[] _rawBytes;
	private uint _blockSize;

	public BlockData GetBlockData()
	{
		return _blockData;
	}

	public void SetBlockData(BlockData value)
	{
		_blockData = value;
	}

	public BlockOffsetTable GetBlockOffsets()
	{
		return _blockOffsets;
	}

	public void SetBlockOffsets(BlockOffsetTable value)
	{
		_blockOffsets = value;
	}

	public uint GetBlockCount()
	{
		return _blockCount;
	}

	public void SetBlockCount(uint value)
	{
		_blockCount = value;
	}

	public byte[] GetRawBytes()
	{
		return _rawBytes;
	}

	public void SetRawBytes(byte[] value)
	{
		_rawBytes = value;
	}

	public uint GetBlockSize()
	{
		return _blockSize;
	}

	public void SetBlockSize(uint value)
	{
		_blockSize = value;
	}

	#endregion //Properties
}
