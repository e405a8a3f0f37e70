/*
 * Wraps each of three memory streams in its own RecordWriter5 at construction and returns the same
 * writer instance on every call to its getter.
 */
using System.IO;

/// <summary>
/// Holds the record writers of three streams.
/// </summary>
internal sealed class StreamSet
{
    /// <summary>
    /// The streams are only handed to the writers here; this class keeps no reference to them and
    /// does not close them.
    /// </summary>
    internal StreamSet(MemoryStream mainStream, MemoryStream auxStream, MemoryStream extraStream)
    {
        mMainWriter = new RecordWriter5(mainStream);
        mAuxWriter = new RecordWriter5(auxStream);
        mExtraWriter = new RecordWriter5(extraStream);
    }

    internal RecordWriter5 GetMainWriter()
    {
        return mMainWriter;
    }

    internal RecordWriter5 GetAuxWriter()
    {
        return mAuxWriter;
    }

    internal RecordWriter5 GetExtraWriter()
    {
        return mExtraWriter;
    }

    private readonly RecordWriter5 mMainWriter;
    private readonly RecordWriter5 mAuxWriter;
    private readonly RecordWriter5 mExtraWriter;
}
