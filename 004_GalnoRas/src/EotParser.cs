/*
 * Turns EOT font data into the embedded font bytes. ParseEot reads the header in order, skips
 * fixed fields and the length-prefixed names, and then skips whatever extra blocks the version
 * adds. It then checks that exactly font-data-size bytes remain, and unmasks and MTX-decodes those
 * bytes when the flags ask for it. The small helpers read header fields straight from fixed byte
 * offsets.
 */
using System.Text;

using System;

/// <summary>
/// Represents an EOT (Embedded OpenType) file format.
/// </summary>
internal static class EotParser
{
    /// <summary>
    /// Any exception from ParseEot becomes null, so callers get null both for empty input and for
    /// data that fails a header check.
    /// </summary>
    public static byte[] TryParseEot(byte[] bytes)
    {
        byte[] decodedData = null;
        try
        {
            decodedData = ParseEot(bytes);
        }
        catch
        {
            decodedData = null;
        }
        return decodedData;
    }
    /// <summary>
    /// Decodes EOT file data and returns the result as ttf file data.
    /// </summary>
    /// <param name="bytes">Eot file data.</param>
    /// <returns>Ttf file data.</returns>
    public static byte[] ParseEot(byte[] bytes)
    {
        if (bytes == null || bytes.Length == 0)
            return null;

        using (var ms = new System.IO.BinaryReader(new System.IO.MemoryStream(bytes)))
        {
            // The first field must equal the whole buffer length; for a 1,000-byte buffer it must
            // read 1,000.
            if ((uint)ms.ReadUInt32() != ms.BaseStream.Length)
                throw new System.InvalidOperationException("The EOT file is not valid.");

            uint FontDataSize = ms.ReadUInt32();
            bos Version = parseVersion(ms.ReadInt32());

            if (Version == bos.Unknown)
                throw new System.InvalidOperationException("Unsupported EOT version.");

            int Flags = ms.ReadInt32();

            ms.BaseStream.Position += 18;

            //Magic Number.
            if (ms.ReadInt16() != 0x504C)
                throw new System.InvalidOperationException("The EOT file is not valid.");

            ms.BaseStream.Position += 46; //Irrelevant for us

            ushort FamilyNameSize = ms.ReadUInt16();
            // Each name is a 2-byte size, then that many bytes, then a 2-byte gap before the next
            // size; a family name size of 10 moves the cursor 12 bytes to the style name size.
            ms.BaseStream.Position += FamilyNameSize + 2;
            ushort StyleNameSize = ms.ReadUInt16();
            ms.BaseStream.Position += StyleNameSize + 2;
            ushort VersionNameSize = ms.ReadUInt16();
            ms.BaseStream.Position += VersionNameSize + 2;

            int PaddingSize = ms.ReadUInt16();
            ms.BaseStream.Position += PaddingSize;

            if (Version == bos.Version2_1 ||
                Version == bos.Version2_2) // 0x00020002 (MtxPadding.1)
            {
                ms.BaseStream.Position += 2;
                ushort MtxPaddingSize = ms.ReadUInt16();
                ms.BaseStream.Position += MtxPaddingSize;
            }

            // The skip sizes here come from the data itself, so the end check that follows catches
            // a header that overshoots or falls short: with 1,000 bytes and 900 bytes of font
            // data, the header must end at byte 100.
            if (Version == bos.Version2_2)
            {
                ms.BaseStream.Position += 10;
                ushort PaddingSize2 = ms.ReadUInt16();
                ms.BaseStream.Position += PaddingSize2;
                ms.BaseStream.Position += 4; // SubTableFlags
                uint EUDCRootChecksum = ms.ReadUInt32();
                ms.BaseStream.Position += EUDCRootChecksum; //EudcRoot
            }

            //Now, we are at the data level. Check if the cursor is really at the data.
            if (ms.BaseStream.Position + FontDataSize != ms.BaseStream.Length)
                throw new System.InvalidOperationException("The EOT file is not valid.");

            //read data
            byte[] ttfData = ms.ReadBytes((int)FontDataSize);

            //decrypt
            if (BitHelper.aenk(Flags, 0x10000000))
                ApplyXorMask(ttfData);

            //decompress
            if (BitHelper.aenk(Flags, 0x4))
                ttfData = MtxCodec.Decode(ttfData);

            return ttfData;
        }
    }

    /// <summary>
    /// Reads the size at bytes 82–83, then decodes that many bytes of UTF-16 text starting at byte
    /// 84.
    /// </summary>
    public static string ReadFontName(byte[] bytes)
    {
        int HeadPadding = 84;
        int EudcRoot = HeadPadding - 4;

        ushort FamilyNameSize = BitConverter.ToUInt16(bytes, EudcRoot + 2);

        //Familyname is unicode
        return Encoding.Unicode.GetString(bytes, EudcRoot + 4, FamilyNameSize);
    }
    /// <summary>
    /// Subtracts the font data size at offset 4 from the total size at offset 0, which gives the
    /// byte count before the font data.
    /// </summary>
    public static int GetDataLength(byte[] bytes) { return eotFileSize(bytes) - embeddingDataSize(bytes); }
    public static bool IsCompressed(byte[] bytes) { return (embeddingType(bytes) & 0x4) != 0; }

    /// <summary>
    /// XORs each byte in place with a fixed key byte, so applying it twice restores the input.
    /// </summary>
    internal static void ApplyXorMask(byte[] bytes)
    {
        for (int i = 0; i < bytes.Length; i++) { bytes[i] = (byte)(bytes[i] ^ 0x50); }
    }
    private static int eotFileSize(byte[] bytes) { return BitConverter.ToInt32(bytes, 0); }
    private static int embeddingDataSize(byte[] bytes) { return BitConverter.ToInt32(bytes, 4); }
    private static bos parseVersion(int value) { switch (value) { case 0x10000: return bos.Version1; case 0x20001: return bos.Version2_1; case 0x20002: return bos.Version2_2; default: return bos.Unknown; } }
    private static uint embeddingType(byte[] bytes) { return BitConverter.ToUInt32(bytes, 12); }
}
