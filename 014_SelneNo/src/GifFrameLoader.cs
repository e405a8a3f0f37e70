/*
 * Parses one GIF image descriptor and moves the stream past its image data without decoding it.
 * CanLoad reads one byte and checks for 44 (0x2C, the GIF image separator). Load reads the
 * descriptor, an optional local colour table and the LZW minimum code size, then skips the data
 * sub-blocks. Decoding is left to a GifFrameRasterLoader that keeps the stream and the offset
 * where the data begins, and the returned GifFrameBlock carries that loader with the frame
 * geometry, palette and flags.
 */
using System;
using SelneNo;
using SelneNo.CoreExceptions.ImageFormats;
using SelneNo.FileFormats.Gif;
using SelneNo.FileFormats.Gif.Blocks;

/// <summary>
/// Represents a loader for a GIF image frame block.
/// </summary>
internal sealed class GifFrameLoader : GifBlockLoader
{
    /// <summary>
    /// Checks ability to load an image
    /// </summary>
    /// <param name="streamContainer">Instance of StreamContainer</param>
    /// <returns>Returns boolean value that indicates whether this
    /// loader can load the stream</returns>
    public override bool CanLoad(StreamContainer streamContainer)
    {
        if (streamContainer == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312986723));
        }

        return streamContainer.ReadByte() == 44;
    }

    /// <summary>
    /// Loads the frame block from stream
    /// </summary>
    /// <param name="streamContainer">Instance of StreamContainer</param>
    /// <param name="activeTableColors">Actual color palette</param>
    /// <returns>Instance of IGifBlock</returns>
    public override IGifBlock Load(StreamContainer streamContainer,
        IColorPalette activeTableColors)
    {
        // The ten bytes hold the separator at 0, then 16-bit left, top, width and height at 1, 3,
        // 5 and 7, read with BitConverter, and the packed flags byte at 9.
        byte[] readHeaderBuffer = GifHelpers.ReadBytes(streamContainer, 10);

        if (readHeaderBuffer[0] != 44)
        {
            throw new GifImageException(StringDecoder.DecodeString(312986742));
        }

        ushort left = BitConverter.ToUInt16(readHeaderBuffer, 1);
        ushort top = BitConverter.ToUInt16(readHeaderBuffer, 3);
        ushort width = BitConverter.ToUInt16(readHeaderBuffer, 5);
        ushort height = BitConverter.ToUInt16(readHeaderBuffer, 7);
        byte flags = readHeaderBuffer[9];

        IColorPalette localPalette = null;
        bool hasLocalPalette = System.Convert.ToBoolean(flags & 128);
        if (hasLocalPalette)
        {
            // Bit 7 of the flags marks a local table, and the low three bits n give 2 << n
            // entries: n = 7 gives 256 entries and n = 0 gives 2.
            int entriesCount = 2 << (flags & 7);
            localPalette = GifHelpers.ReadPalette(streamContainer, entriesCount);
        }

        GifFrameHelper.ResolvePalette(localPalette, activeTableColors);
        byte codeSize = (byte)streamContainer.ReadByte();
        long streamLength = streamContainer.Length;
        long dataStart = streamContainer.Position;
        long position = dataStart;
        byte blockSize = 1;
        // Each sub-block is a length byte followed by that many bytes, and a zero length ends the
        // chain. If a block claims more than remains, for example at position 100 with length 255
        // in a 200-byte stream, available is 100, so the stream moves to its end and the loop
        // stops.
        while (blockSize != 0)
        {
            int readByte = streamContainer.ReadByte();
            if (readByte < 0)
            {
                break;
            }

            position++;
            blockSize = (byte)readByte;
            long available = Math.Min(position + blockSize, streamLength) - position;
            if (blockSize != available)
            {
                streamContainer.Seek(available, SeekOrigin.Current);
                break;
            }

            streamContainer.Seek(blockSize, SeekOrigin.Current);
            position += blockSize;
        }

        IColorPalette palette = localPalette ?? activeTableColors;
        var rasterLoader = new GifFrameRasterLoader(streamContainer, dataStart, palette, GifFrameHelper.HasInterlace(flags),
            new Rectangle(left, top, width, height), codeSize, this);
        // A local table takes its depth from the low three bits. Otherwise the depth comes from
        // the active palette's entry count. Either way the block gets depth + 1, so a size field
        // of 7 becomes 8.
        byte bitDepth = (byte)(flags & 7);
        if (!hasLocalPalette)
        {
            PaletteHelper2.GetBitDepth(palette.EntriesCount, out bitDepth);
        }

        var frameBlock = new GifFrameBlock(rasterLoader, left, top, width, height, localPalette,
            GifFrameHelper.HasInterlace(flags), GifFrameHelper.HasLocalColorTable(flags), (byte)(bitDepth + 1));
        frameBlock.SetDataStreamContainer(streamContainer);
        return frameBlock;
    }
}
