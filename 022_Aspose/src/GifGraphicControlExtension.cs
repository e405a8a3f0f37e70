/*
 * Models a GIF Graphic Control Extension holding packed flags, a delay and a transparent colour
 * index, and writes them out as the fixed eight-byte block.
 */
using System;
using System.IO;

internal sealed partial class GifGraphicControlExtension : CommentBlockBase
{
    private ushort delay;
    private byte packedFields;
    private byte transparentColorIndex;

    public GifGraphicControlExtension()
    {
    }

    public GifGraphicControlExtension(byte packed, ushort delay, byte transparentColorIndex)
    {
        this.packedFields = packed;
        this.delay = delay;
        this.transparentColorIndex = transparentColorIndex;
    }

    public GifGraphicControlExtension(ushort count, bool loop, byte maximumSupportedBlockSize, bool flag, clj version)
    {
        // mzw computes the packed byte from loop, flag and version; count becomes the delay and
        // maximumSupportedBlockSize the transparent index.
        this.packedFields = this.mzw(loop, flag, version);
        this.delay = count;
        this.transparentColorIndex = maximumSupportedBlockSize;
    }

    public override void Save(Stream stream)
    {
        if (stream == null) throw new ArgumentNullException(StringTable.szd(1625601422));

        // The extension introducer 0x21 and the Graphic Control label 0xF9 are followed by block
        // size 4, which counts the packed byte, the two delay bytes and the index.
        stream.WriteByte(33);
        stream.WriteByte(249);
        stream.WriteByte(4);

        stream.WriteByte(this.packedFields);
        var delayBytes = BitConverter.GetBytes(this.delay);
        stream.Write(delayBytes, 0, delayBytes.Length);
        stream.WriteByte(this.transparentColorIndex);
        // A zero-length block terminator ends the extension.
        stream.WriteByte(0);
    }
}
