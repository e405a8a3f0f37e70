/*
 * Keeps ordered collections and turns stored image blocks into pixel bytes. ObservableItemList
 * stores CharCode items in an ArrayList and, after each Add, Remove or Clear, calls every handler
 * in the matching handler collection. ByteBlockTransform reads one block either from interleaved
 * (chunky) data or from separate planes, optionally expands chroma data, runs the reader's row
 * decoder over the result and then cuts out the requested region. ItemList3 is a typed wrapper
 * that stores IPathSegment values in a CollectionBase.
 */
using System;
using System.Collections;

public sealed class ObservableItemList : IEnumerable {
    internal ItemCollection3 addHandlers;
    internal ItemCollection2 removeHandlers;
    internal ClearHandlerList clearHandlers;
    private ArrayList items = new ArrayList();
    internal ObservableItemList() {
        addHandlers = new ItemCollection3();
        removeHandlers = new ItemCollection2();
        clearHandlers = new ClearHandlerList();
    }
    /// <summary>
    /// The item is stored before add handlers run, so handlers already see it through the indexer
    /// and GetCount.
    /// </summary>
    public void Add(CharCode o) {
        items.Add((object)o);
        this.OnAdded(o);
    }
    /// <summary>
    /// ArrayList.Remove ignores missing items, so remove handlers are still called when the item
    /// was never in the list.
    /// </summary>
    public void Remove(CharCode o) {
        items.Remove((object)o);
        this.OnRemoved(o);
    }
    public void Clear() {
        items.Clear();
        this.OnCleared();
    }
    public int GetCount() {
        return items.Count;
    }
    /// <summary>
    /// Scans linearly and compares with each stored item's Equals, so the cost grows with the
    /// number of items.
    /// </summary>
    public bool Contains(CharCode o) {
        foreach (object i in items) {
            if (((CharCode)i).Equals((object)o)) {
                return true;
            }
        }
        return false;
    }
    public CharCode this[int index] {
        get {
            return (CharCode)items[index];
        }
    }
    public IEnumerator GetEnumerator() {
        return items.GetEnumerator();
    }
    private void OnAdded(CharCode o) {
        // A separate DirectoryEventArgs is built for each handler, and handlers run in the order
        // their collection enumerates them.
        if (addHandlers != null && addHandlers.Count != 0) {
            foreach (object i in addHandlers) {
                ((IAddHandler)i).HandleAdd(this, new DirectoryEventArgs(o));
            }
        }
    }
    private void OnRemoved(CharCode o) {
        if (removeHandlers != null && removeHandlers.Count != 0) {
            foreach (object i in removeHandlers) {
                ((IRemoveHandler)i).HandleRemove(this, new DirectoryEventArgs(o));
            }
        }
    }
    private void OnCleared() {
        if (clearHandlers != null && clearHandlers.Count != 0) {
            foreach (object i in clearHandlers) {
                ((IClearHandler)i).HandleClear(this);
            }
        }
    }
}

internal sealed class ByteBlockTransform : BlockTransformBase<TiffImage2>, IBlockTransform {
    private IRowDecoder decoder;
    private readonly IArrayAllocator<byte> allocator = ArrayAllocator2<byte>.Create(SizeMode.ExactSize);

    public ByteBlockTransform(TiffImage2 image, ByteSource2 source, BitFormat format, ByteSink sink)
        : base(source, format, sink, image, IntRect.GetEmpty()) {
    }

    public override void Execute(IntRect region) {
        var writer = new StripWriter(((FilterParameters)reader).Kind, reader.Width, reader.Height, input, sourceFormat ?? targetFormat, output);
        writer.Write(region, this);
    }

    /// <summary>
    /// The layout's Planar setting picks the path. Both paths return bytes already trimmed to the
    /// region by RowPacker.ExtractRegion.
    /// </summary>
    public byte[] TransformBlock(int index, int x, int y, IntRect region) {
        byte[] data = this.GetLayout().Planar == PlanarLayout.Chunky
            ? this.ReadChunky(index, x, y, region)
            : this.ReadPlanar(index, x, y, region);
        return this.PostProcess(data, region);
    }

    protected override byte[] ProcessUnsupported(IntRect region) {
        throw new NotSupportedException();
    }

    private byte[] ReadChunky(int index, int x, int y, IntRect region) {
        int pixelCount = region.GetWidth() * region.GetHeight();
        int position = 0;
        byte[] target = this.GetBuffer();
        // With upsampling, the block is read into a scratch buffer sized by the converter, and its
        // split chunks are then copied end to end into target. Without it, the block is read
        // straight into target.
        byte[] raw = this.NeedsUpsampling() ? allocator.Allocate((int)this.GetConverter().GetSize()) : target;

        // The cursor must point at the block before reader.Load(cursor) so the following byte load
        // reads that block.
        cursor.SetIndex(index);
        reader.Load(cursor);
        BlockResult result = reader.Load(raw, raw.Length);
        this.ThrowIfFailed(!result.Success, index, result.ErrorCode);

        // A new decoder is created and reset for each block, and Decode advances position from
        // zero.
        decoder = reader.CreateDecoder(sourceFormat, this.GetLayout(), region);
        decoder.Reset(0);
        if (this.NeedsUpsampling()) {
            int offset = 0;
            foreach (byte[] chunk in this.GetConverter().Split(raw, 0, raw.Length)) {
                chunk.CopyTo((Array)target, offset);
                offset += chunk.Length;
            }
        }
        decoder.Decode(target, target.Length, pixelCount, ref position);
        return RowPacker.ExtractRegion(target, region, targetFormat, (FilterParameters)reader);
    }

    private byte[] ReadPlanar(int index, int x, int y, IntRect region) {
        int pixelCount = region.GetWidth() * region.GetHeight();
        int position = 0;
        int blockSize = reader.Height * reader.Width;
        int planeCount = this.GetLayout().PlaneCount;
        byte[][] planes = new byte[planeCount][];

        ChromaTileConverter converter = null;
        if (this.NeedsUpsampling()) {
            converter = new ChromaTileConverter(((FilterParameters)reader).Flags, reader.Width, reader.Height);
        }

        // Offsets lists the blocks of all planes one after another. Block index of plane p is p *
        // blocksPerPlane + index. For example, 12 offsets and 3 planes give 4 blocks per plane, so
        // block 1 of plane 2 is entry 9.
        int blocksPerPlane = ((FilterParameters)reader).Offsets.Length / planeCount;
        for (int plane = 0; plane < planeCount; plane++) {
            cursor.SetIndex(plane * blocksPerPlane + index);
            reader.Load(cursor);

            // Only planes 1 and 2 are read at the converter's packed size and expanded. Plane 0
            // and any later plane are read at the full Width * Height.
            bool isChroma = plane == 1 || plane == 2;
            int size = isChroma && this.NeedsUpsampling() ? converter.GetPackedSize() : blockSize;
            byte[] buffer = Allocator.Get(AllocationPolicy.Standard).Allocate<byte>((long)size);
            BlockResult result = reader.Load(buffer, size);
            if (!result.Success) {
                throw new DetailedException(result.ErrorCode);
            }
            planes[plane] = isChroma && this.NeedsUpsampling() ? converter.Upsample(buffer) : buffer;
        }

        long samples = blockSize;
        byte[] interleaved = Allocator.Get(AllocationPolicy.ExactMaxAllowed).Allocate<byte>(samples * planeCount);
        // Interleaves pixel by pixel, writing sample s of plane p to s * planeCount + p. With 3
        // planes, sample 2 of plane 1 goes to index 7. Every plane must therefore hold at least
        // blockSize bytes.
        for (long sample = 0L; sample < samples; sample++) {
            for (long plane = 0L; plane < planeCount; plane++) {
                interleaved[sample * planeCount + plane] = planes[plane][sample];
            }
        }

        // Decoding runs only once all planes have been merged into one chunky buffer, which the
        // decoder then treats as chunky data.
        decoder = reader.CreateDecoder(sourceFormat, this.GetLayout(), region);
        decoder.Reset(0);
        decoder.Decode(interleaved, interleaved.Length, pixelCount, ref position);
        return RowPacker.ExtractRegion(interleaved, region, targetFormat, (FilterParameters)reader);
    }
}

/// <summary>
/// Typed access to IPathSegment values. Adding goes through CollectionBase.List, so
/// CollectionBase's validation and change hooks apply.
/// </summary>
public sealed class ItemList3 : System.Collections.CollectionBase {
    internal ItemList3() {
    }
    public void Add(IPathSegment s) {
        List.Add((object)s);
    }
    public IPathSegment this[int index] {
        get {
            return (IPathSegment)List[index];
        }
    }
}
