/*
 * Presents a PNG image's pixels as a flat, read-only list of bytes, with one entry per channel for
 * each source index. No bytes are stored; each read converts pixels on demand through a pixel
 * loader into a caller's buffer. Every mutating member, Contains, IndexOf, CopyTo and enumeration
 * throw NotSupportedException, so only the indexer, Count, ReadPixels and the two getters are
 * usable.
 */
using System;
using System.Collections.Generic;

internal sealed class ReadOnlyPixelList : System.Collections.Generic.IList<byte>
{
    private readonly PngImageState imageState;

    private readonly PixelLoaderBase2 pixelLoader;

    /// <summary>Reusable per-element scratch byte array (size = channel count).</summary>
    private readonly byte[] pixelBuffer;

    /// <summary>Per-element scratch byte count.</summary>
    private readonly int channelCount;

    private readonly SelneNo.Rectangle bounds;

    private readonly int[] sourceIndices;

    public ReadOnlyPixelList(
        SelneNo.Rectangle region,
        int[] buffer,
        PngImageState accessor
    )
    {
        this.bounds = region;
        this.sourceIndices = buffer;
        this.imageState = accessor;
        this.pixelLoader = PixelLoaderBase2.CreateFor(accessor, null);
        // Reused by every indexer read, so each read overwrites the channels of the previously
        // read pixel.
        this.pixelBuffer = new byte[accessor.ChannelsCount];
        this.channelCount = accessor.ChannelsCount;
    }

    public byte this[ int index ]
    {
        get
        {
            byte[] buf = this.pixelBuffer;
            // With 4 channels, index 10 converts pixel 10/4 = 2 into the buffer and returns
            // channel 10 % 4 = 2 of it.
            int itemIdx = index % this.channelCount;
            this.ReadPixels(index, buf, 0, this.channelCount);
            return buf[ itemIdx ];
        }
        set => throw new NotSupportedException();
    }

    /// <summary>Bulk read items starting at logical byte index.</summary>
    public void ReadPixels( int dstIdx, byte[] buf, int offset, int length )
    {
        // Converts length/channelCount whole pixels starting at pixel dstIdx/channelCount; integer
        // division drops partial pixels, so dstIdx 6 and length 8 with 4 channels converts pixels
        // 1 and 2.
        this.pixelLoader.ConvertRowInto(
            this.GetSourceIndices(),
            dstIdx / this.channelCount,
            buf,
            offset,
            length / this.channelCount
        );
    }

    public int Count { get
    {
        // For example, 100 source indices with 3 channels give 300 bytes.
        return this.GetSourceIndices().Length * this.channelCount;
    } }

    public bool IsReadOnly => true;

    public SelneNo.Rectangle GetBounds() { return this.bounds; }
    public int[] GetSourceIndices() { return this.sourceIndices; }

    public void Add( byte item ) => throw new NotSupportedException();
    public void Clear() => throw new NotSupportedException();
    public bool Contains( byte item ) => throw new NotSupportedException();
    public void CopyTo( byte[] array, int arrayIndex ) => throw new NotSupportedException();
    public System.Collections.Generic.IEnumerator<byte> GetEnumerator() => throw new NotSupportedException();
    public int IndexOf( byte item ) => throw new NotSupportedException();
    public void Insert( int index, byte item ) => throw new NotSupportedException();
    public bool Remove( byte item ) => throw new NotSupportedException();
    public void RemoveAt( int index ) => throw new NotSupportedException();
    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => throw new NotSupportedException();
}
