/*
 * Parses a binary EPS header made of little-endian offset and size pairs for the PostScript
 * section, a TIFF preview and a WMF preview, followed by a 16-bit XOR checksum of those first 28
 * bytes. The PostScript section is read into an EpsImage. Each preview that fits inside the stream
 * is then attached to that image, but only when the image exists.
 */
using System;
using System.IO;

using SelneNo.FileFormats.Eps;
using SelneNo.FileFormats.Eps.Consts;

internal sealed class EpsLoader : EpsFormatHandler
{
    public override byte[] GetHeaderBytes()
    {
        return KeyValueLookup.PrimaryKeyBytes;
    }

    public override System.Text.Encoding GetEncoding()
    {
        return System.Text.Encoding.ASCII;
    }

    protected override EpsImage ParseImage(Stream stream)
    {
        var b = new BinaryReader(stream);
        var length = stream.Length;

        stream.Seek(4, SeekOrigin.Begin);
        var pPSTSOffset = b.ReadInt32();
        int pPSTSSize;
        // Offsets below 30 would point into the 30-byte header, which ends with the checksum.
        if (pPSTSOffset < 30)
            throw new ArgumentOutOfRangeException("PSTS Offset");

        pPSTSSize = b.ReadInt32();
        // An oversized PostScript section is clamped to the stream end: a length of 1000, offset
        // 100 and size 2000 give 900.
        if (length < pPSTSOffset + pPSTSSize)
        {
            pPSTSSize = (int) (length - pPSTSOffset);
        }

        int tiffOffset = b.ReadInt32();
        var tiffSize = b.ReadInt32();
        // Previews that overrun the stream are dropped rather than clamped.
        if (length < tiffOffset + tiffSize)
        {
            tiffSize = 0;
        }

        int wmfOffset = b.ReadInt32();
        var wmfSize = b.ReadInt32();
        if (length < wmfOffset + wmfSize)
        {
            wmfSize = 0;
        }

        // GetChecksum rewinds to byte 0, which is why the stored value is read only after a fresh
        // seek.
        ushort checksum = GetChecksum(b);

        // Checksum stored at 28 bytes
        stream.Seek(28, SeekOrigin.Begin);
        ushort cSum = b.ReadUInt16();
        // A stored value of 0 or 0xFFFF skips the check.
        if (cSum != checksum && cSum != 0xFFFF && cSum != 0)
        {
            throw new System.ArgumentException("Checksum is wrong.");
        }

        EpsImage eps = null;
        if (pPSTSSize > 0)
        {
            //Reads the EPS data from PSTS section
            stream.Seek(pPSTSOffset, SeekOrigin.Begin);
            eps = ReadImage(stream, default(EpsType));
            // Packs the offset into the high 32 bits and the size into the low 32 bits, so offset
            // 30 and size 100 give (30 << 32) | 100.
            eps.PsStreamKey = ((long) pPSTSOffset << 32) | pPSTSSize;
        }

        if (tiffSize > 0 && eps != null)
        {
            var tiffFileData = new byte[tiffSize];
            stream.Seek(tiffOffset, SeekOrigin.Begin);
            stream.Read(tiffFileData, 0, tiffSize);
            eps.SetTiffPreview(tiffFileData);
        }

        if (wmfSize > 0 && eps != null)
        {
            var wmfFileData = new byte[wmfSize];
            stream.Seek(wmfOffset, SeekOrigin.Begin);
            stream.Read(wmfFileData, 0, wmfSize);
            eps.SetTiffPreview(wmfFileData);
        }

        return eps;
    }

    private static ushort GetChecksum(BinaryReader b)
    {
        b.BaseStream.Seek(0, SeekOrigin.Begin);
        ushort CSum = 0;
        // XORs fourteen 16-bit words covering bytes 0 to 27.
        for (int i = 0; i < 28; i += 2)
        {
            CSum ^= b.ReadUInt16();
        }

        return CSum; 
    }
}
