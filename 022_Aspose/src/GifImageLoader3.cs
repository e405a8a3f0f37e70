/*
 * Reads one GIF image block from a stream. CanLoad accepts the stream when the next byte it reads
 * is the image separator 44. LoadWithPalette reads the 10-byte image descriptor, an optional local
 * palette and the LZW minimum code size. It then skips the length-prefixed data sub-blocks and
 * records where they start. A GifDataLoader is built over that start with the resolved palette, a
 * GifImage is created around it, and that image reads the blocks that follow.
 */
using System;
using Aspose.PSD;
using Aspose.PSD.CoreExceptions.ImageFormats;

internal sealed class GifImageLoader3 : ProgressReportingLoader
{
    #region Constructors
    internal GifImageLoader3()
        : base()
    {
    }
    #endregion

    #region Methods
    public override bool CanLoad(StreamContainer stream)
    {
        if (stream == null) throw new ArgumentNullException(nameof(stream));

        return stream.ReadByte() == 44/*image block*/;
    }

    public override IStreamSaver LoadWithPalette(StreamContainer stream, IColorPalette pal)
    {
        // The descriptor holds the separator, then left, top, width and height as 16-bit values,
        // then the flags byte at index 9; BitConverter reads them in machine byte order.
        byte[] buf = GifBlockIO.ReadBytes(stream, 10);
        if (buf[0] != 44/*image block*/)
        {
            throw new GifImageException(StringTable.DecodeString(2109625335));
        }

        ushort fleft = BitConverter.ToUInt16(buf, 1);
        ushort ftop = BitConverter.ToUInt16(buf, 3);
        ushort fwidth = BitConverter.ToUInt16(buf, 5);
        ushort fheight = BitConverter.ToUInt16(buf, 7);
        byte fflags = buf[9];

        IColorPalette localPal = null;
        if ((fflags & 0x80) != 0)
        {
            // The low three flag bits n give a table of 2 to the power (n + 1) entries: n = 0
            // gives 2 and n = 7 gives 256.
            int palSize = 2 << (fflags & 0x07);

            localPal = GifBlockIO.ReadPalette(stream, palSize);
        }

        /* LZW INIT BYTE */
        byte min_code_size = (byte)stream.ReadByte();

        long maxLength = stream.Length;
        long startIndex = stream.Position;
        long index = startIndex;

        /* lets shift image data */
        byte block_size = 1;

        int bs;
        while (block_size != 0)
        {
            bs = stream.ReadByte();
            if (bs < 0)
            {
                break;
            }

            index++;

            block_size = (byte)bs;

            long remain = Math.Min(index + block_size, maxLength) - index;
            if (block_size != remain)
            {
                // incomplete block -> finish
                stream.Seek(remain, SeekOrigin.Current);
                break;
            }
            else
            {
                // skip the complete block
                stream.Seek(block_size, SeekOrigin.Current);
                index += block_size;
            }
        }

        GifDataLoader dataLoader = new GifDataLoader(stream, startIndex, (fflags & 0x40) != 0, GifImage.ResolvePalette(localPal, pal), fwidth, fheight, min_code_size, this);
        GifImage sfb = GifImage.Create(dataLoader, fleft, ftop, fwidth, fheight, localPal, (fflags & 0x20) > 0, (fflags & 0x40) > 0, min_code_size);
        sfb.ReadBlocks(stream);
        return sfb;
    }
    #endregion
}
