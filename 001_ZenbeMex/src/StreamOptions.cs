/// <summary>
/// Holds stream-buffering settings that are validated once in the constructor. A value of -1
/// selects a default: split size 4096, pause threshold 65 536 and resume threshold 32 768. A resume
/// threshold of 0 becomes 1. ThrowHelper is called when pause is negative, or resume is negative or
/// above a positive pause threshold; a pause of 0 places no upper limit on resume. A missing buffer
/// pool or dispatcher falls back to the shared default, and usesDefaultBuffer records whether the
/// pool is that shared one. Group size 4 and chunk size 256 are fixed.
/// </summary>
internal sealed class StreamOptions
{
    private static readonly StreamOptions defaultOptions = new StreamOptions(null, null, null, -1L, -1L, -1, true);

    private readonly bool autoFlush;

    private readonly long pauseThreshold;

    private readonly long resumeThreshold;

    private readonly int bufferSize;

    private readonly Dispatcher fallbackCodec;

    private readonly Dispatcher primaryCodec;

    private readonly BufferPool4<byte> buffer;

    private readonly bool usesDefaultBuffer;

    private readonly int groupSize;

    private readonly int chunkSize;

    public StreamOptions(BufferPool4<byte> bufferPool = null, Dispatcher primary = null, Dispatcher fallback = null, long pauseWriterThreshold = -1, long resumeWriterThreshold = -1, int minSplitSize = -1, bool supportPatches = true)
    {
        bufferSize = minSplitSize == -1 ? 4096 : minSplitSize;
        groupSize = 4;
        chunkSize = 256;

        if (pauseWriterThreshold == -1)
        {
            pauseWriterThreshold = 64 * 1024;
        }
        else if (pauseWriterThreshold < 0)
        {
            ThrowHelper.ThrowArgumentOutOfRange(PipeSetting.pauseWriterThreshold);
        }

        if (resumeWriterThreshold == -1)
        {
            resumeWriterThreshold = 32 * 1024;
        }
        else if (resumeWriterThreshold == 0)
        {
            resumeWriterThreshold = 1;
        }
        if (resumeWriterThreshold < 0 || (pauseWriterThreshold > 0 && resumeWriterThreshold > pauseWriterThreshold))
        {
            ThrowHelper.ThrowArgumentOutOfRange(PipeSetting.resumeWriterThreshold);
        }

        buffer = bufferPool ?? BufferPool4<byte>.dctk();
        usesDefaultBuffer = object.ReferenceEquals(GetBuffer(), BufferPool4<byte>.dctk());
        primaryCodec = primary ?? Dispatcher.GetDefaultDispatcher();
        fallbackCodec = fallback ?? Dispatcher.GetDefaultDispatcher();
        pauseThreshold = pauseWriterThreshold;
        resumeThreshold = resumeWriterThreshold;
        autoFlush = supportPatches;
    }

    public static StreamOptions GetDefault()
    {
        return defaultOptions;
    }

    public bool GetAutoFlush()
    {
        return autoFlush;
    }

    public long GetPauseThreshold()
    {
        return pauseThreshold;
    }

    public long GetResumeThreshold()
    {
        return resumeThreshold;
    }

    public int GetBufferSize()
    {
        return bufferSize;
    }

    public Dispatcher GetFallbackCodec()
    {
        return fallbackCodec;
    }

    public Dispatcher GetPrimaryCodec()
    {
        return primaryCodec;
    }

    public BufferPool4<byte> GetBuffer()
    {
        return buffer;
    }

    internal bool GetUsesDefaultBuffer()
    {
        return usesDefaultBuffer;
    }

    internal int GetGroupSize()
    {
        return groupSize;
    }

    internal int GetChunkSize()
    {
        return chunkSize;
    }
}
