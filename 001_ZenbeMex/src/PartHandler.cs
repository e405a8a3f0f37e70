/*
 * Base request handler that holds a version and the IPacket last passed to Submit(IPacket). Its
 * defaults are inert or refusing: Submit(ContentEncryptor) and Clear(Stream) always throw
 * CodecException2 code 80, IsReady is false and IsClosed is true. A subclass that overrides
 * IsReady changes which of Snapshot, Reset() and Submit(Stream) throw.
 */
using System.IO;
internal abstract class PartHandler : IRequest
{
    protected readonly int Version;
    protected IPacket Options;

    protected PartHandler(int version) { Version = version; }

    public virtual void Submit(IPacket val) { Options = val; }

    public abstract void Submit();

    public abstract void Submit(IResultProvider properties);

    public abstract void Reset(IResultProvider properties);

    public abstract void Reset(Stream data);

    public virtual void Submit(ContentEncryptor properties) { throw new CodecException2((short)80); }

    public virtual bool IsReady() { return false; }

    /// <summary>
    /// A ready handler throws code 80 here; one that is not ready returns null.
    /// </summary>
    public virtual byte[] Snapshot() { if (IsReady()) { throw new CodecException2((short)80); } return null; }

    /// <summary>
    /// Reset() and Submit(Stream) check IsReady in opposite directions: Reset() throws code 10 when
    /// the handler is ready, Submit(Stream) when it is not.
    /// </summary>
    public virtual void Reset() { if (IsReady()) { throw new CodecException2((short)10); } }

    public virtual void Submit(Stream data) { if (!IsReady()) { throw new CodecException2((short)10); } }

    public virtual short[] Samples() { return null; }

    public virtual void Clear() { }

    public virtual void Reset(ContentEncryptor properties) { }

    public virtual void Clear(Stream outputStream) { throw new CodecException2((short)80); }

    public virtual bool IsClosed() { return true; }

    public abstract IByteReader Stream();
}
