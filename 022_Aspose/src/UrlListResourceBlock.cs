/*
 * Parses resource bytes into a UrlListResource: a big-endian 32-bit count, then per entry two
 * 32-bit integers and a Unicode string, read in order. GetBlockCount returns a fixed constant.
 */
using System.Collections.Generic;
using Aspose.PSD.FileFormats.Psd;
using Aspose.PSD.FileFormats.Psd.Resources;

internal sealed class UrlListResourceBlock : IResourceReader
{
    public int GetBlockCount()
    {
        return 1054;
    }

    public ResourceBlock ParseBlock(byte[] data)
    {
        var res = new UrlListResource();
        var dwnSize = BigEndianConverter.ReadInt32((IList<byte>)data, 0);
        // Each entry takes at least 8 bytes, so a count of 3 needs at least 24 bytes after the
        // 4-byte count; the long cast keeps count*8 from overflowing.
        if (dwnSize > 0 && (long)dwnSize * 8 > data.Length - 4L)
        {
            throw new PsdLoadException("The URL list resource count exceeds the resource data length.");
        }

        res.Count = dwnSize;
        // With a zero or negative count the arrays stay null and the loop never runs.
        if (res.Count > 0)
        {
            res.Longs = new int[res.Count];
            res.Ids = new int[res.Count];
            res.Texts = new string[res.Count];
        }

        var ptr = 4;
        for (var i = 0; i < res.Count; i++)
        {
            res.Longs[i] = BigEndianConverter.ReadInt32((IList<byte>)data, ptr);
            ptr += 4;

            res.Ids[i] = BigEndianConverter.ReadInt32((IList<byte>)data, ptr);
            ptr += 4;

            res.Texts[i] = PsdStringIO.ReadUnicodeStringAt(data, ptr);
            // Advancing by the read string's size puts ptr at the start of the next entry.
            ptr += PsdStringIO.GetUnicodeStringSize(res.Texts[i]); // Add text string size
        }

        return res;
    }
}
