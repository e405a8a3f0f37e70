/*
 * Recognises and parses a GIF graphic control extension. CanLoad checks the first two bytes for
 * introducer 33 and label 249. LoadWithPalette reads the whole 8-byte block, checks it and returns
 * its fields as a GifGraphicControlBlock.
 */
using System;
using Aspose.PSD;
using Aspose.PSD.CoreExceptions.ImageFormats;

internal sealed class GraphicControlExtensionReader : ProgressReportingLoader
{
    public GraphicControlExtensionReader()
    {
    }

    public override bool CanLoad(StreamContainer stream)
    {
        if (stream == null)
        {
            throw new ArgumentNullException(StringTable.DecodeString(2109625143));
        }
        bool isExtension = false;
        byte[] introducer = new byte[2];
        // A stream that yields fewer than two bytes reports false instead of throwing.
        if (stream.Read(introducer) == introducer.Length)
        {
            isExtension = (introducer[0] == 33) && (introducer[1] == 249);
        }
        return isExtension;
    }

    public override IStreamSaver LoadWithPalette(StreamContainer stream, IColorPalette palette)
    {
        // Checked layout: byte 2 is the block size and must be 4, bytes 3 to 6 carry the flags,
        // the delay and the transparent index, and byte 7 must be the 0 terminator.
        byte[] block = GifBlockIO.ReadBytes(stream, 8);
        if (block[0] != 33)
        {
            throw new GifImageException(StringTable.DecodeString(2109625122));
        }
        if (block[1] != 249)
        {
            throw new GifImageException(StringTable.DecodeString(2109625191));
        }
        if (block[2] != 4)
        {
            throw new GifImageException(StringTable.DecodeString(2109624999));
        }
        if (block[7] != 0)
        {
            throw new GifImageException(StringTable.DecodeString(2109625064));
        }
        byte flags = block[3];
        ushort delayTime = BitConverter.ToUInt16(block, 4);
        byte transparentColorIndex = block[6];
        return new GifGraphicControlBlock(flags, delayTime, transparentColorIndex);
    }
}
