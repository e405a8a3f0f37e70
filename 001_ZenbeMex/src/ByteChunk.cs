/*
 * Holds one chunk of bytes backed either by a disposable store or by a pooled array, with an
 * offset and a link to a parent chunk. SetOffset keeps the base filter in step with the offset,
 * and ReleaseSource gives the backing up. LinkParent and the distance helpers combine each chunk's
 * cjnh() value with its offset to measure positions across chunks.
 */
using System.Runtime.CompilerServices;

internal sealed class ByteChunk : kkj<byte>
{
    private IDisposableStore<byte> source;
    private byte[] bytes;
    private ByteChunk parent;
    private int offset;
    private IStream<byte> span;

    public ByteChunk()
    {
    }

    public int GetOffset()
    {
        return this.offset;
    }

    public void SetOffset(int value)
    {
        this.offset = value;
        this.cjne((Filter<byte>)this.Span.eiem(0, value));
    }

    public ByteChunk Parent
    {
        get
        {
            return this.parent;
        }
        set
        {
            this.cjng(value);
            this.parent = value;
        }
    }

    public void AttachSource(IDisposableStore<byte> store)
    {
        this.source = store;
        this.Span = store.Open();
    }

    public void AttachBytes(byte[] data)
    {
        this.bytes = data;
        this.Span = (IStream<byte>)data;
    }

    public void Reset()
    {
        this.ReleaseSource();
        this.cjng(null);
        this.cjni(0L);
        this.parent = (ByteChunk)null;
    }

    public void ReleaseSource()
    {
        // A store is disposed; otherwise the array goes back to the shared BufferPool3. The field
        // is cleared before Dispose, so the chunk no longer refers to the store while it is
        // disposed.
        if (this.source != null)
        {
            IDisposableStore<byte> store = this.source;
            this.source = (IDisposableStore<byte>)null;
            store.Dispose();
        }
        else
        {
            BufferPool3<byte>.Shared().clyb(this.bytes, false);
            this.bytes = (byte[])null;
        }
        this.cjne(default(Filter<byte>));
        this.offset = 0;
        this.Span = default(IStream<byte>);
    }

    internal object Source
    {
        get
        {
            return (object)this.source ?? (object)this.bytes;
        }
    }

    public IStream<byte> Span
    {
        get
        {
            return this.span;
        }
        private set
        {
            this.span = value;
        }
    }

    public int GetOffsetValue()
    {
        return this.GetOffset();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public int GetRemaining()
    {
        return this.Span.eiej() - this.GetOffset();
    }

    public void LinkParent(ByteChunk parentChunk)
    {
        this.Parent = parentChunk;
        // Walks upward from this chunk while cjnf() is non-null, setting each parent's cjni value
        // to the child's cjnh() plus the child's offset.
        for (ByteChunk chunk = this; chunk.cjnf() != null; chunk = chunk.Parent)
            chunk.Parent.cjni(chunk.cjnh() + (long)chunk.GetOffsetValue());
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal static long ComputeDistance(ByteChunk from, int fromOffset, ByteChunk to, int toOffset)
    {
        // Offsets are widened through uint, so they count as non-negative. Example: to.cjnh() 100,
        // toOffset 5, from.cjnh() 40, fromOffset 10 gives 105 - 50 = 55.
        return to.cjnh() + (long)(uint)toOffset - (from.cjnh() + (long)(uint)fromOffset);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal static long ComputeDistanceFromLong(long start, ByteChunk chunk, int chunkOffset)
    {
        return chunk.cjnh() + (long)(uint)chunkOffset - start;
    }
}
