/*
 * Reads a GIF image descriptor and its optional local colour table, then skips the image's LZW
 * data sub-blocks so the stream is left after the image. Pixel data is handed to a
 * PaletteRasterReader along with its start offset, the interlace flag, the resolved palette and
 * the LZW code size. The returned GifImage keeps the stream in DataStreamContainer.
 */
using System;
using ZenviNor;
using ZenviNor.CadExceptions.ImageFormats;

internal sealed class GifImageLoader : HandleBase
{
    public override bool CanRead(StreamContainer stream)
    {
        if (stream == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923681018));
        }

        // 44 is the GIF image separator that opens an image descriptor.
        return stream.ReadByte() == 44;
    }

    public override IStreamWriter Read(StreamContainer stream, IColorPalette palette)
    {
        // The descriptor is ten bytes: the separator, then left, top, width and height as 16-bit
        // values, then the packed flags byte.
        byte[] descriptor = GifIoHelper.ReadBlock(stream, 10);
        if (descriptor[0] != 44)
        {
            throw new GifImageException(ResourceStrings2.GetString(-923681013));
        }

        ushort left = BitConverter.ToUInt16(descriptor, 1);
        ushort top = BitConverter.ToUInt16(descriptor, 3);
        ushort width = BitConverter.ToUInt16(descriptor, 5);
        ushort height = BitConverter.ToUInt16(descriptor, 7);
        byte flags = descriptor[9];
        IColorPalette localPalette = null;
        // Bit 128 marks a local colour table of 2 << (flags & 7) entries, so flags & 7 = 7 gives
        // 256 colours and 0 gives 2.
        if ((flags & 128) != 0)
        {
            int colorCount = 2 << (flags & 7);
            localPalette = GifIoHelper.ReadPalette(stream, colorCount);
        }

        byte codeSize = (byte)stream.ReadByte();
        long length = stream.Length;
        long dataStart = stream.Position;
        long position = dataStart;
        byte blockSize = 1;
        // Each sub-block is a length byte followed by that many bytes. A zero length ends the
        // data, and reaching end of stream also stops the loop.
        while (blockSize != 0)
        {
            int value = stream.ReadByte();
            if (value < 0)
            {
                break;
            }

            position++;
            blockSize = (byte)value;
            long available = Math.Min(position + blockSize, length) - position;
            // A sub-block that runs past the stream length is cut short: the stream is moved to
            // its end and skipping stops.
            if (blockSize != available)
            {
                stream.Seek(available, SeekOrigin.Current);
                break;
            }

            stream.Seek(blockSize, SeekOrigin.Current);
            position += blockSize;
        }

        // Bit 64 is the interlace flag and bit 32 the sort flag. The palette comes from
        // GifImage.ResolvePalette, given the local table (which may be null) and the caller's
        // palette.
        GifImage image = GifImage.Create(new PaletteRasterReader(stream, dataStart, (flags & 64) != 0, GifImage.ResolvePalette(localPalette, palette), width, height, codeSize, this), left, top, width, height, localPalette, (flags & 32) > 0, (flags & 64) > 0, codeSize);
        image.DataStreamContainer = stream;
        return image;
    }
}
