/*
 * Reads and edits metadata in a chunked WebP container, keeping EXIF in an "EXIF" chunk and XMP
 * under the "XMP " key. Each XMP or EXIF change also sets or clears one bit of the VP8X chunk's
 * first data byte in the active stream through SetFlag, bit 2 for XMP and bit 3 for EXIF. Size
 * reads seek that shared stream and leave its position moved.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;

using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Standards.Exif;
using GalnoRas.Metadata.Standards.Xmp;

/// <summary>
/// WebP format metadata package.
/// </summary>
internal sealed class XmpPackage2 : XmpMetadataHolder, IExifHolder
{
    /// <inheritdoc />
    internal override string GetXmpKey() => "XMP ";

    /// <inheritdoc />
    public override bool IsXmpDirty()
    {
        // Calling this has a side effect: when the base reports a change, bit 2 of the VP8X flag
        // byte is cleared in the stream.
        if (base.IsXmpDirty())
        {
            SetFlag(false, 2);
            return true;
        }

        return false;
    }

    /// <inheritdoc />
    public override void SetXmpPacket(XmpPacketWrapper value)
    {
        base.SetXmpPacket(value);
        SetFlag(true, 2);
    }

    /// <summary>
    /// Checks whether the extended header chunk exists in the file.
    /// </summary>
    /// <returns>True if the extended header chunk exists.</returns>
    public bool HasExif() => FindChunkPath("VP8X", 1).Count > 0;

    /// <summary>
    /// Reads EXIF from file.
    /// </summary>
    /// <returns>EXIF info or null.</returns>
    public ExifPackage Exif()
    {
        // Returns null when there is no EXIF chunk. Otherwise the chunk's bytes are parsed from a
        // memory stream that is disposed once the package has been read.
        DataChunk exifChunk = FindChunk("EXIF", 1);
        if (exifChunk == null)
        {
            return null;
        }

        using (Stream exifStream = new MemoryStream(exifChunk.GetData()))
        {
            ExifCodec reader = new ExifCodec(exifStream);
            ExifPackage exif = reader.ReadPackage();
            return exif;
        }
    }

    public byte[] ExifBytes()
    {
        return null;
    }

    /// <summary>
    /// Writes EXIF to file.
    /// </summary>
    /// <param name="package">EXIF info.</param>
    public void SetExif(ExifPackage package)
    {
        // Any existing EXIF chunk is removed first, so the file never holds two of them.
        Clear();
        var data = ExifCodec.ToBytes(package, ByteOrder.LittleEndian);

        // When an XMP chunk exists, the EXIF chunk is inserted at its offset along with the rest
        // of the found path. Otherwise the EXIF chunk is appended.
        Stack<DataChunk> exifChunks = FindChunkPath(GetXmpKey(), 1);
        if (exifChunks.Count > 0)
        {
            DataChunk chunk = exifChunks.Pop();
            InsertChunk("EXIF", data, chunk.GetOffset(), exifChunks);
        }
        else
        {
            AppendChunk("EXIF", data);
        }

        SetFlag(true, 3);
    }

    /// <summary>
    /// Clears EXIF from file.
    /// </summary>
    public void Clear()
    {
        if (RemoveChunk("EXIF", 1))
        {
            SetFlag(false, 3);
        }
    }

    public Size GetImageSize()
    {
        var vp8Chunk = FindChunk("VP8 ", 1);
        if (vp8Chunk != null)
        {
            // The plain VP8 chunk is tried before VP8L and VP8X, and Size.Empty comes back when
            // none of them is present.
            return ReadLossySize(vp8Chunk, 6L);
        }

        var vp8LChunk = FindChunk("VP8L", 1);
        if (vp8LChunk != null)
        {
            return ReadLosslessSize(vp8LChunk, 1L);
        }

        var vp8XChunk = FindChunk("VP8X", 1);
        if (vp8XChunk != null)
        {
            return ReadExtendedSize(vp8XChunk);
        }

        return Size.Empty;
    }

    private Size ReadLossySize(DataChunk chunk, long offset)
    {
        ActiveStream().Seek(chunk.GetOffset() + chunk.__nfd784874548abff4c72c2383() + offset, SeekOrigin.Begin);

        int width = GetConverter().arhh(ActiveStream(), 2) & 0x3FFF;
        int height = GetConverter().arhh(ActiveStream(), 2) & 0x3FFF;

        return new Size(width, height);
    }

    private Size ReadLosslessSize(DataChunk chunk, long offset)
    {
        ActiveStream().Seek(chunk.GetOffset() + chunk.__nfd784874548abff4c72c2383() + offset, SeekOrigin.Begin);

        byte[] data = new byte[4];
        ActiveStream().Read(data, 0, 4);

        // Both sizes are 14-bit values stored minus one. Width comes from byte 0 and the low 6
        // bits of byte 1; height comes from the top 2 bits of byte 1, byte 2 and the low 4 bits of
        // byte 3. For {0xFF, 0xC3, 0x01, 0x00} this gives width 1023 + 1 = 1024 and height 7 + 1 =
        // 8.
        int width = (((data[1] & 0x3F) << 8) | data[0]) + 1;
        int height = (((data[3] & 0x0F) << 10) | (data[2] << 2) | ((data[1] & 0xC0) >> 6)) + 1;

        return new Size(width, height);
    }

    private Size ReadExtendedSize(DataChunk chunk)
    {
        ActiveStream().Seek(chunk.GetOffset() + chunk.__nfd784874548abff4c72c2383() + 4L, SeekOrigin.Begin);
        int width = ReadDimension(ActiveStream());
        int height = ReadDimension(ActiveStream());
        return new Size(width, height);
    }

    private int ReadDimension(Stream reader)
    {
        var data = new byte[4];
        // Only 3 bytes are read into the 4-byte buffer, so the fourth stays zero. The stored value
        // is one less than the dimension.
        reader.Read(data, 0, 3);

        return GetConverter().spa(data) + 1;
    }

    private void SetFlag(bool active, int flagBit)
    {
        Stack<DataChunk> vp8XChunks = FindChunkPath("VP8X", 1);
        if (vp8XChunks.Count > 0)
        {
            DataChunk vp8XChunk = vp8XChunks.Peek();

            // The flag byte is taken from the chunk's data, changed and written back at the
            // chunk's data start; with no VP8X chunk nothing is written. Setting bit 3 on 0x10
            // gives 0x18.
            byte flags = vp8XChunk.GetData()[0];
            byte flag = (byte)(1 << flagBit);

            if (active)
            {
                flags |= flag;
            }
            else
            {
                flags &= (byte)~flag;
            }

            ActiveStream().Seek(vp8XChunk.__nfd784874548abff4c72c2383() + vp8XChunk.GetOffset(), SeekOrigin.Begin);
            ActiveStream().WriteByte(flags);
        }
    }
}
