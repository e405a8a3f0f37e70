/*
 * An abstract decoding state with a serialized link to a chained state. Subclasses supply reading,
 * repositioning, checksum, status and name reading. The base class supplies null or -1 defaults
 * and opens and closes the chain.
 */
using System.IO;

[Configuration(FormatKind.Serializable)]
internal abstract class DecoderStateBase
{
    [Serialized]
    protected DecoderStateBase nextState;

    public abstract bool IsComplete();

    public abstract int ReadBlock(ref byte[] b, long bp1, long bp2);

    public abstract int Reposition(long bp1, long bp2);

    public abstract long GetPosition();

    public abstract ulong GetChecksum();

    public abstract int GetStatus();

    public abstract string ReadName(ref string val, int i, Stream input);

    public abstract bool HasMore();

    [DefaultConstructor]
    public DecoderStateBase()
    {
        nextState = null;
    }

    public virtual string GetLabel()
    {
        return null;
    }

    public virtual long GetSizeHint()
    {
        return -1;
    }

    public virtual void Reset()
    {
    }

    /// <summary>
    /// Returns 16 and keeps the current link when a chain is already open. Otherwise it wraps b and
    /// registerC in a ByteArrayStream and returns 0, so EndChain must run before another BeginChain
    /// can succeed.
    /// </summary>
    public virtual int BeginChain(byte[] b, ulong registerC)
    {
        if (nextState != null)
            return 16;
        nextState = new ByteArrayStream(b, registerC);
        return 0;
    }

    public virtual void EndChain()
    {
        this.nextState = null;
    }
}
