/// <summary>
/// Abstract contract for block processors: subclasses receive a block size at construction and
/// implement mode queries, block processing with either a flag or a count, reset, and attachment of
/// a vjn.
/// </summary>
internal abstract class FrameProcessor
{
	/// <summary>
	/// Offset shared with subclasses; this base class does not set it.
	/// </summary>
	protected internal int bufferOffset;

	protected internal int blockSize;

	public abstract int GetMode();

	public abstract int GetFlags();

	public abstract int GetLevel();

	public abstract int ProcessBlock(byte[] input, int inOff, bool finalBit, bool isNewMode, bool isDynamicMode);

	public abstract int ProcessBlockWithCount(byte[] input, int inOff, bool finalBit, bool isNewMode, int dynamicModeCallMode);

	public abstract void Reset();

	public abstract void Attach(vjn pMatcher);

	protected internal FrameProcessor(int blockSize)
	{
		this.blockSize = blockSize;
	}
}
