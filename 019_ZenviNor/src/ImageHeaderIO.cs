/*
 * Reads and writes one image header: four 16-bit fields, a mode byte, a kind byte, then a payload.
 * ReadHeader fills a VersionedHeader from the stream, and WriteHeader emits the same layout from
 * one.
 */
using ZenviNor.CadExceptions;

/// <summary>
/// Defines the <see cref="ImageHeaderIO" />
/// </summary>
internal static class ImageHeaderIO
{
    /// <summary>
    /// Reads an image header.
    /// </summary>
    /// <param name="header">The header<see cref="VersionedHeader"/></param>
    /// <param name="graphics">The graphics<see cref="BinaryStreamReader2"/></param>
    /// <param name="useProxy">The useProxy<see cref="bool"/></param>
    internal static void ReadHeader(VersionedHeader header, BinaryStreamReader2 graphics, bool useProxy)
    {
        header.SetVersion(graphics.ReadInt16());
        header.SetRevision(graphics.ReadInt16());
        header.SetDepth(graphics.ReadInt16());
        header.SetLayer(graphics.ReadInt16());
        header.SetMode(graphics.ReadByte());
        // Any mode other than 1 ends the read with ImageLoadException, before the kind or the
        // payload is read.
        if (header.GetMode() != 1)
            throw new ImageLoadException(ResourceStrings2.GetString(-923761890));
        header.SetKind(graphics.ReadByte());
        // Rounds revision times kind up to a multiple of 16, divides by 16, doubles the result and
        // multiplies by depth. For example, revision 10, kind 8 and depth 3 give (95 >> 4) = 5,
        // then 5 << 1 = 10, then 10 * 3 = 30 bytes.
        var bytesPerChannel = (((header.GetRevision() * header.GetKind() + 15) >> 4) << 1) * header.GetDepth();
        // With useProxy set, only 4 payload bytes are read, whatever the computed size.
        if(!useProxy)
            header.SetPayload(graphics.ReadBytes(bytesPerChannel));
        else
            header.SetPayload(graphics.ReadBytes(4));
    }

    internal static void WriteHeader(VersionedHeader headerPartTag, BinaryRecordWriter7 btw)
    {
        BinaryRecordWriter7 container = btw;

        container.WriteInt16(headerPartTag.GetVersion());
        container.WriteInt16(headerPartTag.GetRevision());
        container.WriteInt16(headerPartTag.GetDepth());
        container.WriteInt16(headerPartTag.GetLayer());
        // The mode byte is always written as 1, the only value ReadHeader accepts.
        container.WriteByte(1);
        container.WriteByte(headerPartTag.GetKind());
        if (headerPartTag.GetPayload() != null)
            container.WriteBytes(headerPartTag.GetPayload());
        else
        {
            // A null payload becomes four zero bytes, the same length ReadHeader reads when
            // useProxy is set.
            container.WriteBytes(new byte[4]);
        }
    }
}
