/// <summary>
/// Holds fixed pipe settings, filling in defaults where a caller passes -1 or null, and shares one
/// default instance through GetDefault. A -1 gives a buffer size of 4096, a pause threshold of
/// 65536 and a resume threshold of 32768; a resume threshold of 0 becomes 1. A negative pause other
/// than -1, a negative resume, or a resume above a positive pause goes to ArgumentGuard2.ersv. So
/// pause 1000 with resume 2000 is rejected, while pause 0 skips the comparison. Null pools take
/// shared defaults, and mUsesDefaultPool records whether the buffer pool is that default instance.
/// </summary>
internal sealed class PipeOptions
{
    private readonly bool mRunContinuationsAsynchronously;
    private readonly long mPauseWriterThreshold;
    private readonly long mResumeWriterThreshold;
    private readonly int mBufferSize;
    private readonly ActionDispatcher2 mReaderPool;
    private readonly ActionDispatcher2 mWriterPool;
    private readonly ItemProvider<byte> mBufferPool;
    private readonly bool mUsesDefaultPool;
    private readonly int mMinimumSegmentCount;
    private readonly int mMaximumSegmentCount;
    public PipeOptions(ItemProvider<byte> bufferPool = null, ActionDispatcher2 writerPool = null, ActionDispatcher2 readerPool = null, long pauseWriterThreshold = -1, long resumeWriterThreshold = -1, int bufferSize = -1, bool runContinuationsAsynchronously = true)
    {
        mBufferSize = (bufferSize == -1) ? 4096 : bufferSize;
        mMinimumSegmentCount = 4;
        mMaximumSegmentCount = 256;
        if (pauseWriterThreshold == -1)
        {
            pauseWriterThreshold = 65536;
        }
        else if (pauseWriterThreshold < 0)
        {
            ArgumentGuard2.ersv(ArgNames.pauseWriterThreshold);
        }
        if (resumeWriterThreshold == -1)
        {
            resumeWriterThreshold = 32768;
        }
        else if (resumeWriterThreshold == 0)
        {
            resumeWriterThreshold = 1;
        }
        if (resumeWriterThreshold < 0 || (pauseWriterThreshold > 0 && resumeWriterThreshold > pauseWriterThreshold))
        {
            ArgumentGuard2.ersv(ArgNames.resumeWriterThreshold);
        }
        mBufferPool = bufferPool ?? ItemProvider<byte>.GetEmpty();
        mUsesDefaultPool = (object)GetBufferPool() == (object)ItemProvider<byte>.GetEmpty();
        mWriterPool = writerPool ?? ActionDispatcher2.emsi();
        mReaderPool = readerPool ?? ActionDispatcher2.emsi();
        mPauseWriterThreshold = pauseWriterThreshold;
        mResumeWriterThreshold = resumeWriterThreshold;
        mRunContinuationsAsynchronously = runContinuationsAsynchronously;
    }
    private static readonly PipeOptions sDefault = new PipeOptions();
    public static PipeOptions GetDefault()
    {
        return sDefault;
    }
    public bool GetRunContinuationsAsynchronously()
    {
        return mRunContinuationsAsynchronously;
    }
    public long GetPauseWriterThreshold()
    {
        return mPauseWriterThreshold;
    }
    public long GetResumeWriterThreshold()
    {
        return mResumeWriterThreshold;
    }
    public int GetBufferSize()
    {
        return mBufferSize;
    }
    public ActionDispatcher2 GetReaderPool()
    {
        return mReaderPool;
    }
    public ActionDispatcher2 GetWriterPool()
    {
        return mWriterPool;
    }
    public ItemProvider<byte> GetBufferPool()
    {
        return mBufferPool;
    }
    internal bool GetUsesDefaultPool()
    {
        return mUsesDefaultPool;
    }
    internal int GetMinimumSegmentCount()
    {
        return mMinimumSegmentCount;
    }

    internal int GetMaximumSegmentCount()
    {
        return mMaximumSegmentCount;
    }
}
