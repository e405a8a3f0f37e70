/// <summary>
/// Presents the seekable sources taken from a ChainSource as one forward-only stream, opening each
/// in turn and moving to the next when the current one is exhausted. Read and ReadByte share the
/// lazily opened current source and stream. The first call pulls the first source, and once the
/// chain runs out, later reads return end of stream. Each time a source is exhausted, its GetLength
/// result is kept in lastStatus. NextSource throws an IOException if another source follows a
/// nonzero status, or, in strict mode, if the chain ends on one.
/// </summary>
internal sealed class ChainedStream : ReadOnlyStream
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly ChainSource source;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly bool strict;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private int lastStatus;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private ISeekableSource currentSource;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private System.IO.Stream currentStream;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private bool isFirst = true;

    internal ChainedStream(ChainSource source, bool strict)
    {
        this.source = source;
        this.strict = strict;
    }

    /// <summary>
    /// Returns the GetLength value of the last source read to its end; it stays 0 until a source
    /// finishes.
    /// </summary>
    internal int GetLastStatus()
    {
        return this.lastStatus;
    }

    public override int Read(byte[] buffer, int offset, int count)
    {
        StreamUtilities.ValidateRange(buffer, offset, count);
        if (count < 1)
        {
            return 0;
        }
        if (this.currentStream == null)
        {
            // After the first source has been opened, a null stream means the chain is finished,
            // so a later call cannot restart it.
            if (!this.isFirst)
            {
                return 0;
            }
            this.currentSource = this.NextSource();
            if (this.currentSource == null)
            {
                return 0;
            }
            this.isFirst = false;
            this.currentStream = this.currentSource.OpenRead();
        }
        int total = 0;
        while (true)
        {
            // Keeps filling until count bytes are gathered, and a short read continues from the
            // next source. A call therefore returns fewer than count bytes only at the end of the
            // chain.
            int read = this.currentStream.Read(buffer, offset + total, count - total);
            if (read > 0)
            {
                total += read;
                if (total != count)
                {
                    continue;
                }
                return total;
            }
            // Records the finished source's GetLength value before moving on, because NextSource
            // checks it.
            this.lastStatus = this.currentSource.GetLength();
            this.currentSource = this.NextSource();
            this.currentStream = this.currentSource == null ? (System.IO.Stream)null : this.currentSource.OpenRead();
            if (this.currentStream == null)
            {
                break;
            }
        }
        return total;
    }

    public override int ReadByte()
    {
        if (this.currentStream == null)
        {
            if (!this.isFirst)
            {
                return -1;
            }
            this.currentSource = this.NextSource();
            if (this.currentSource == null)
            {
                return -1;
            }
            this.isFirst = false;
            this.currentStream = this.currentSource.OpenRead();
        }
        while (true)
        {
            int value = this.currentStream.ReadByte();
            if (value >= 0)
            {
                return value;
            }
            this.lastStatus = this.currentSource.GetLength();
            this.currentSource = this.NextSource();
            this.currentStream = this.currentSource == null ? (System.IO.Stream)null : this.currentSource.OpenRead();
            if (this.currentStream == null)
            {
                break;
            }
        }
        return -1;
    }

    private ISeekableSource NextSource()
    {
        IDataProvider provider = this.source.Next();
        if (provider == null)
        {
            // At the end of the chain, a nonzero lastStatus is an error only in strict mode.
            if (this.strict && this.lastStatus != 0)
            {
                throw new System.IO.IOException(StringTable.Get(1245998982) + this.lastStatus);
            }
            return null;
        }
        if (!(provider is ISeekableSource))
        {
            throw new System.IO.IOException(StringTable.Get(1245997350) + StringUtil.GetTypeName(provider));
        }
        // Any further source after a nonzero status fails, strict or not.
        if (this.lastStatus != 0)
        {
            throw new System.IO.IOException(StringTable.Get(1246002612));
        }
        return (ISeekableSource)provider;
    }
}
