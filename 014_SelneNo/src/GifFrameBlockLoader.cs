/*
 * Recognises a GIF image descriptor by its 0x2C separator and builds a frame block without
 * decoding any pixels. Load parses the 10-byte descriptor and an optional local palette, then
 * reads a pixel-size byte. It records where the color data starts and skips over that data. A
 * GifFrameLoader keeps that start offset so it can read the data later.
 */
using System;
using SelneNo;
using SelneNo.CoreExceptions.ImageFormats;
using SelneNo.FileFormats.Gif;
using SelneNo.FileFormats.Gif.Blocks;

/// <summary>
/// Loads a GIF frame block.
/// </summary>
internal sealed class GifFrameBlockLoader : GifBlockLoaderBase
{
    private const int ImageSeparator = 0x2C;

    internal GifFrameBlockLoader()
    {
    }

    /// <summary>
    /// This check consumes one byte from the stream, and Load expects to read the separator again
    /// as its first byte.
    /// </summary>
    public override bool CanLoad(StreamContainer stream)
    {
        if (stream == null)
        {
            throw new ArgumentNullException(nameof(stream));
        }

        return stream.ReadByte() == ImageSeparator;
    }

    public override IGifBlock Load(StreamContainer stream, IColorPalette globalColorPalette)
    {
        byte[] actionBlock = GifStreamHelpers.ReadBlock(stream, 10);
        if (actionBlock[0] != ImageSeparator)
        {
            throw new GifImageException("Incorrect section header");
        }

        // The descriptor holds the separator, then x, y, width and height as 16-bit values at
        // offsets 1, 3, 5 and 7, then the flags byte at offset 9.
        ushort xPosition = BitConverter.ToUInt16(actionBlock, 1);
        ushort yPosition = BitConverter.ToUInt16(actionBlock, 3);
        ushort width = BitConverter.ToUInt16(actionBlock, 5);
        ushort height = BitConverter.ToUInt16(actionBlock, 7);

        byte flags = actionBlock[9];

        IColorPalette localColorPalette = null;
        if ((flags & 0x80) != 0)
        {
            // The low three flag bits give the palette size; for example, flags 0x83 has bit 0x80
            // set and low bits 3, giving 2 << 3 = 16 entries.
            long sizeOfPalette = 2 << (flags & 7);
            localColorPalette = GifStreamHelpers.ReadPalette(stream, (int)sizeOfPalette);
        }

        if (localColorPalette == null && globalColorPalette == null)
        {
            throw new GifImageException("Undefined color palette");
        }

        byte pixelSize = (byte)stream.ReadByte();

        // skip color data
        long length = stream.Length;
        // The offset is saved before the data is skipped, so the frame loader can seek back to the
        // start of the color data.
        long currentOffset = stream.Position;
        long fileOffset = currentOffset;
        byte blockLength = 1;

        // skip data stream
        while (blockLength != 0)
        {
            int readByteLength = stream.ReadByte();
            if (readByteLength < 0)
            {
                break;
            }

            fileOffset += 1;
            blockLength = (byte)readByteLength;
            var skipped = Math.Min(fileOffset + blockLength, length) - fileOffset;
            if (blockLength != skipped)
            {
                stream.Seek(skipped, SeekOrigin.Current);
                break;
            }

            stream.Seek(blockLength, SeekOrigin.Current);
            fileOffset += blockLength;
        }

        GifFrameLoader colorDataStreamSource = new GifFrameLoader(
            stream,
            currentOffset,
            GifFrameUtilities.HasInterlaceFlag(flags),
            new Rectangle(xPosition, yPosition, width, height),
            pixelSize,
            this);

        GifFrameBlock frameBlock = GifFrameBlock.CreateGifFrameBlock(
            colorDataStreamSource,
            xPosition,
            yPosition,
            width,
            height,
            localColorPalette,
            GifFrameUtilities.HasInterlaceFlag(flags),
            GifFrameUtilities.HasLocalColorTable(flags),
            pixelSize);

        // ReadExtraData starts reading wherever the skip loop left the stream.
        frameBlock.ReadExtraData(stream);

        return frameBlock;
    }
}
