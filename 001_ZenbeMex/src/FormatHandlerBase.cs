/*
 * Base for format handlers that holds a context bit set and a replaceable status handler, and
 * supplies overridable defaults for the remaining settings. The defaults report no support, no
 * compression, seekable, resumable and not thread-safe, a timeout of 1000, 10 retries, a chunk
 * size of 32768 and a single channel. Subclasses must supply the supported formats, the specs and
 * the codes.
 */
using System;

internal abstract class FormatHandlerBase : HandlerBase
{
    private readonly IBitSet _context;
    /// <summary>
    /// Volatile, so a handler set on one thread is seen by Flush running on another.
    /// </summary>
    private volatile IStatusHandler _handler;

    protected abstract int[] GetSupportedFormats();

    public abstract CharContext[] GetSpecs();

    public abstract int[] GetCodes();

    protected FormatHandlerBase(IBitSet context)
    {
        _context = context;
    }

    protected virtual CharContext[] GetDefaultSpecs()
    {
        return CharContext.Default.Combine(CharContext.Empty);
    }

    public virtual void Flush()
    {
        // Read once into a local, so a concurrent SetHandler(null) between the null check and the
        // call cannot cause a null dereference.
        IStatusHandler handler = _handler;
        if (handler != null)
        {
            handler.Notify();
        }
    }

    public virtual IBitSet Context
    {
        get
        {
            return _context;
        }
    }

    public virtual void SetHandler(IStatusHandler handler)
    {
        _handler = handler;
    }

    public virtual void Reset()
    {
    }

    public virtual int GetPriority()
    {
        return 0;
    }

    public virtual int GetTimeout()
    {
        return 1000;
    }

    public virtual bool IsSupported()
    {
        return false;
    }

    public virtual int GetRetryCount()
    {
        return 10;
    }

    public virtual int GetChunkSize()
    {
        return 32768;
    }

    public virtual short[] GetChannels()
    {
        // A new array is built on each call, so a caller that changes it does not affect other
        // callers.
        return new short[] { 1 };
    }

    public virtual bool ShouldFlush()
    {
        return true;
    }

    public virtual bool IsCompressed()
    {
        return false;
    }

    public virtual bool CanResume()
    {
        return true;
    }

    public virtual bool IsSeekable()
    {
        return true;
    }

    public virtual bool IsThreadSafe()
    {
        return false;
    }

    public virtual bool IsDeferred()
    {
        return false;
    }

    /// <summary>
    /// Throws DecryptionException with code 40 when supported is false, and otherwise does nothing.
    /// </summary>
    public virtual void RequireSupport(bool supported)
    {
        if (!supported)
        {
            throw new DecryptionException(40);
        }
    }

    public virtual IFormatWriter CreateWriter()
    {
        return new DefaultFormatWriter();
    }

    public virtual void OnError(short code, short subCode, string message, Exception error)
    {
    }

    public virtual void OnStatus(short code, short subCode)
    {
    }

    public virtual void Open()
    {
    }

    public virtual void Close()
    {
    }

    public virtual HandlerInfo GetInfo()
    {
        return null;
    }

    public virtual short GetVersion()
    {
        return 2;
    }

    public virtual bool IsOpen
    {
        get
        {
            return false;
        }
    }
}
