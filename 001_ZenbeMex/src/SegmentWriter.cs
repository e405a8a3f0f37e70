/*
 * Wraps another byte writer and forwards reads, writes, offsets, text and closing to it, while
 * carrying extra data for one of two setups. One constructor keeps a cipher suite, record kind,
 * data buffer and segment arrays. The other keeps an owning transformer and a state object, and
 * each constructor leaves the other setup's fields null. Tags are attached afterwards through
 * WithTags.
 */
using System.Drawing.Drawing2D;

internal sealed class SegmentWriter : ByteWriter3
{
    private readonly byte[] data;
    private readonly CipherSuite codec;
    private readonly RecordKind5 context;
    private readonly byte[][] segments;
    private readonly CryptoTransformer owner;
    private readonly object state;
    private KeyPair2[] tags;
    /// <summary>
    /// Volatile, so a read on any thread sees the latest write to it, including the null set by
    /// TakeBuffer.
    /// </summary>
    private volatile ByteWriter3 inner;
    public SegmentWriter(CipherSuite codec, RecordKind5 context, ByteWriter3 inner, byte[] data, byte[][] segments)
    {
        this.codec = codec;
        this.context = context;
        this.inner = inner;
        this.data = data;
        this.segments = segments;
        this.owner = null;
        this.state = null;
    }
    public SegmentWriter(CryptoTransformer owner, object state, ByteWriter3 inner)
    {
        this.owner = owner;
        this.state = state;
        this.inner = inner;
        this.data = null;
        this.codec = null;
        this.context = null;
        this.segments = null;
    }
    public byte[] GetData()
    {
        return data;
    }
    /// <summary>
    /// Reads a block of CipherFlags.VerifierSize + 2 bytes from the inner writer and then drops the
    /// inner writer. No forwarding member may be used after this call, because inner is then null.
    /// </summary>
    public byte[] TakeBuffer()
    {
        byte[] buffer = new byte[CipherFlags.VerifierSize + 2];
        inner.ReadBlock(buffer, 0);
        inner = null;
        return buffer;
    }
    internal byte[][] GetSegments()
    {
        return segments;
    }
    internal CipherSuite GetCodec()
    {
        return codec;
    }
    public CryptoTransformer GetOwner()
    {
        return owner;
    }
    internal RecordKind5 GetContext()
    {
        return context;
    }
    public object GetState()
    {
        return state;
    }
    internal KeyPair2[] GetTags()
    {
        return tags;
    }
    /// <summary>
    /// Assigns the given array to this instance, without copying it, and returns the same instance
    /// for chaining.
    /// </summary>
    internal SegmentWriter WithTags(KeyPair2[] tags)
    {
        this.tags = tags;
        return this;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public string Text()
    {
        return inner.Text();
    }
    public int Offset()
    {
        return inner.Offset();
    }
    public int Remaining()
    {
        return inner.Remaining();
    }
    public void WriteByte(byte value)
    {
        inner.WriteByte(value);
    }
    public void Write(byte[] buffer, int offset, int count)
    {
        inner.Write(buffer, offset, count);
    }
    public int ReadBlock(byte[] buffer, int offset)
    {
        return inner.ReadBlock(buffer, offset);
    }
    public void Close()
    {
        inner.Close();
    }
}
