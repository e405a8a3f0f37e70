/*
 * A chunk reader that reports a fixed count and turns raw bytes into an XmpDataBlock.
 */
using System;
using SelneNo.Xmp;

[Label]
internal sealed class XmpResourceLoader : IChunkReader2
{
    public XmpResourceLoader()
    {
    }

    public int GetCount()
    {
        return 1060;
    }

    public BinaryRecord ReadChunk(byte[] data)
    {
        if (data == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522747404));
        }

        var block = new XmpDataBlock();
        // Empty input gives a block with no packet set; null input throws instead.
        if (data.Length != 0)
        {
            block.SetXmpPacket(XmpPacketWrapper.LoadFromBytes(data));
        }

        return block;
    }
}
