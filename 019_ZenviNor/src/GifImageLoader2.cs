/*
 * Recognises and reads a GIF plain text extension. CanRead checks the introducer and label, and
 * Read validates a fixed 15-byte header, unpacks the text grid geometry and colour indices, and
 * gathers the data sub-blocks into a PrintStyleRecord.
 */
using System;
using ZenviNor;
using ZenviNor.CadExceptions.ImageFormats;

internal sealed class GifImageLoader2 : HandleBase
{
    public override bool CanRead(StreamContainer stream)
    {
        if (stream == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923684427));
        }

        bool result = false;
        byte[] header = new byte[2];
        if (stream.Read(header) == header.Length)
        {
            // 33 is the GIF extension introducer (0x21) and 1 the plain text label; a stream
            // shorter than two bytes reports false.
            result = header[0] == 33 && header[1] == 1;
        }

        return result;
    }

    public override IStreamWriter Read(StreamContainer stream, IColorPalette palette)
    {
        byte[] block = GifIoHelper.ReadBlock(stream, 15);
        if (block[0] != 33)
        {
            throw new GifImageException(ResourceStrings2.GetString(-923684422));
        }

        if (block[1] != 1)
        {
            throw new GifImageException(ResourceStrings2.GetString(-923684543));
        }

        // The plain text extension header block is always 12 bytes long.
        if (block[2] != 12)
        {
            throw new GifImageException(ResourceStrings2.GetString(-923684595));
        }

        // The 16-bit grid position and size sit at offsets 3, 5, 7 and 9 and are decoded by
        // BitConverter.
        ushort left = BitConverter.ToUInt16(block, 3);
        ushort top = BitConverter.ToUInt16(block, 5);
        ushort width = BitConverter.ToUInt16(block, 7);
        ushort height = BitConverter.ToUInt16(block, 9);
        byte cellWidth = block[11];
        byte cellHeight = block[12];
        byte foregroundIndex = block[13];
        byte backgroundIndex = block[14];
        // The text bytes come from the sub-blocks that follow the header.
        byte[] data = CodecFactory2.CreateCodec(BufferKind.SubBlocks).ReadData(stream);
        return new PrintStyleRecord(left, top, width, height, cellWidth, cellHeight, foregroundIndex, backgroundIndex, data);
    }
}
