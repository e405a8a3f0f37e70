/*
 * Encodes one tile of pixel data through a TileWriter2. Encode takes either the whole tile at once
 * or sub-areas, which CopyRows places into a pooled buffer. The tile is encoded when the area
 * ending at the region's bottom-right corner arrives, so that area must come last. EncodeTile
 * splits the interleaved bytes into per-component rows, and Process writes the header, the
 * components and the completion. The pooled buffer is kept until ReleaseBuffers disposes it.
 */
using System;
using System.Collections.Generic;

internal sealed class TileDecoder : DisposableBase, IBlockSource, IBufferEncoder
{
    public TileDecoder( BigEndianWriter writer, ChannelLayout layout, BlockRegion region, CachedObject pool )
    {
        this.writer = writer;
        this.layout = layout;
        this.region = region;
        this.pool = pool;
    }
    public BlockRegion Workspace()
    {
        return this.region;
    }
    public static void Process( IList<byte>[] components, int [] offsets, BigEndianWriter output, ChannelLayout layout )
    {
        TileWriter2 tileWriter = new TileWriter2( output );
        tileWriter.WriteHeader( TileInfoFactory.Create( layout.GetWidth(), layout.GetHeight(), layout.GetBitsPerSample(), layout.GetComponentCount(), layout.GetColorMode(), layout.GetCompression() ) );
        // Mode 0 writes each component separately; any other mode writes them interleaved.
        if ( (int)layout.GetInterleaveMode() == 0 )
        {
            for ( int index = 0; index < layout.GetComponentCount(); index++ )
            {
                tileWriter.WriteComponent( index, components[index], offsets[index], layout );
            }
        }
        else
        {
            tileWriter.WriteInterleaved( components, offsets, layout );
        }
        tileWriter.Complete();
    }
    public void Encode( BlockRegion area, byte [] data, ColorBuffer sourceBuffer, ColorBuffer targetBuffer )
    {
        if ( area == this.region )
        {
            this.EncodeTile( data );
            return;
        }
        this.CopyRows( data, area );
        if ( area.GetRight() == this.region.GetRight() && area.GetBottom() == this.region.GetBottom() )
        {
            this.EncodeTile( this.buffer.GetData() );
        }
    }
    protected override void ReleaseBuffers()
    {
        if ( this.buffer != null )
        {
            this.buffer.Dispose();
            this.buffer = null;
        }
        base.ReleaseBuffers();
    }
    private void CopyRows( byte [] data, BlockRegion area )
    {
        if ( this.buffer == null )
        {
            // The buffer is allocated on the first partial area, sized region width times
            // component count by region height, and reused afterwards.
            this.buffer = this.pool.Allocate<byte>( new BlockRegion( ColorBuffer.Empty(), new Bitmap3( this.region.GetWidth() * this.layout.GetComponentCount() , this.region.GetHeight() ) ) );
        }
        // A full-width area is contiguous in the buffer. With region width 10, three components
        // and an area top 4 rows down, the offset is 4*10*3 = 120.
        if ( area.GetLeft() == this.region.GetLeft() && area.GetWidth() == this.region.GetWidth() )
        {
            IntArrayChunker.Copy( data, 0L, this.buffer, ( area.GetTop() - this.region.GetTop() ) * area.GetWidth() * this.layout.GetComponentCount(), area.GetWidth() * area.GetHeight() * this.layout.GetComponentCount() );
        }
        else
        {
            for ( int row = 0; row < area.GetHeight(); ++row )
            {
                // Otherwise each row gets its own offset. For an area 4 columns right of the
                // region's left edge, at region row 2, with width 10 and three components, the
                // offset is (2*10+4)*3 = 72.
                IntArrayChunker.Copy( data, row * area.GetWidth() * this.layout.GetComponentCount(), this.buffer, ( ( area.GetTop() + row - this.region.GetTop() ) * this.region.GetWidth() + area.GetLeft() - this.region.GetLeft() ) * this.layout.GetComponentCount(), area.GetWidth() * this.layout.GetComponentCount() );
            }
        }
    }
    private void EncodeTile( IList<byte> data )
    {
        ComponentResampler resampler = new ComponentResampler();
        resampler.Initialize( this.pool );
        BufferSegment<byte>[] segments = resampler.ExtractComponentRows( data, 0, this.layout, this.region );
        IList<byte>[] components = new IList<byte>[segments.Length];
        for ( int index = 0; index < segments.Length; index++)
        {
            components[index] = segments[index];
        }
        // All offsets stay zero, so each component is written from its start.
        int[] offsets = new int[this.layout.GetComponentCount()];
        try
        {
            TileDecoder.Process( components, offsets, writer, this.layout );
        }
        finally
        {
            // The segments are disposed even when Process throws.
            foreach (BufferSegment<byte> segment in segments)
            {
                ((IDisposable)segment).Dispose();
            }
        }
    }
    private readonly BigEndianWriter writer;
    private readonly ChannelLayout layout;
    private readonly BlockRegion region;
    private readonly CachedObject pool;
    private BufferSegment<byte> buffer;
}
