/*
 * Reads one image block from a DataSource. IsEndOfStream checks the next byte for the block
 * marker. ReadCompressedBlock parses a 10-byte header, an optional palette and a code-size byte.
 * It then walks the length-prefixed data sub-blocks and passes a session that starts at the first
 * sub-block to a BlockFactory, which decodes the block.
 */
using System;

internal sealed class BlockReader : BlockReaderBase
{
    internal BlockReader()
    {
    }
    public override bool IsEndOfStream( DataSource source )
    {
        if ( source == null )
        {
            throw new ArgumentNullException( StringTable.Get( 2013445632 ) );
        }
        // This consumes one byte and returns true only when it equals the marker that
        // ReadCompressedBlock requires at header[0].
        return source.ReadByte() == 44;
    }
    public override Block ReadCompressedBlock( DataSource source, ColorProfile2 profile )
    {
        byte [] header = StreamHelpers.ReadBytes( source, 10 );
        if ( header[0] != 44 )
        {
            throw new DecodeException2( StringTable.Get( 2013445879 ) );
        }
        // The coordinates and size are read with BitConverter, so they are in the machine's byte
        // order.
        ushort left = BitConverter.ToUInt16( header, 1 );
        ushort top = BitConverter.ToUInt16( header, 3 );
        ushort width = BitConverter.ToUInt16( header, 5 );
        ushort height = BitConverter.ToUInt16( header, 7 );
        byte flags = header[9];
        ColorProfile2 palette = null;
        if ( ( flags & 128 ) != 0 )
        {
            // The low three flag bits set the entry count; for example, bits 011 give 2 << 3 = 16
            // entries.
            int paletteSize = 2 << ( flags & 7 );
            palette = StreamHelpers.ReadPalette( source, paletteSize );
        }
        // The profile argument is used only in this check; the factory gets the local palette.
        if ( palette == null && profile == null )
        {
            throw new DecodeException2( StringTable.Get( 2013445815 ) );
        }
        byte codeSize = (byte)source.ReadByte();
        long length = source.GetLength();
        long dataStart = source.GetPosition();
        long position = dataStart;
        byte blockSize = 1;
        while ( blockSize != 0 )
        {
            int next = source.ReadByte();
            if ( next < 0 )
            {
                break;
            }
            ++position;
            blockSize = (byte)next;
            // The block size is clamped to the stream length. With length 100 and position 95, a
            // size byte of 10 gives remaining 5, so the loop skips those 5 bytes and stops.
            long remaining = Math.Min( position + blockSize, length ) - position;
            if ( blockSize != remaining )
            {
                source.Seek( remaining, SeekMode.Current );
                break;
            }
            source.Seek( blockSize, SeekMode.Current );
            position += blockSize;
        }
        BlockFactory block = BlockFactory.Create( new ReaderSession( source, dataStart, BitmapTools.IsFlag64Set( flags ), new BlockRegion( left, top, width, height ), codeSize, this ), left, top, width, height, palette, BitmapTools.IsFlag32Set( flags ), BitmapTools.IsFlag64Set( flags ), codeSize );
        block.ReadFrom( source );
        return block;
    }
}
