/*
 * Saves a GlyphMapper to a byte array, XORs its first 32 bytes with a key derived from the GUID in
 * the entry name, and writes the result into a new FileEntry.
 */
using System;
using System.IO;
using System.Text;

internal static class EntryExporter
{
    public static FileEntry ExportEncoded(GlyphMapper mapper, string name)
    {
        byte[] data;
        using (var stream = new MemoryStream())
        {
            mapper.Save(stream, true, false);
            data = BinaryUtil.ReadStreamBytes(stream);
        }

        return ExportEncoded(data, name);
    }

    private static FileEntry ExportEncoded(byte[] data, string name)
    {
        byte[] encoded = Obfuscate(data, name);
        var entry = new FileEntry(name, ResourceStrings2.GetString(-923398359));
        entry.GetStream().Write(encoded, 0, encoded.Length);
        return entry;
    }

    private static byte[] Obfuscate(byte[] data, string name)
    {
        byte[] key = GetKey(name);
        // Key bytes are used back to front and repeat: with a 16-byte key, byte 0 uses key[15],
        // byte 15 uses key[0] and byte 16 uses key[15] again; data must hold at least 32 bytes.
        for (int i = 0; i < 32; i++)
        {
            data[i] ^= key[key.Length - i % key.Length - 1];
        }

        return data;
    }

    static byte[] GetKey(string p1)
    {
        var c = Guid.Parse(Path.GetFileNameWithoutExtension(p1));
        return BinaryUtil.GuidToBigEndianBytes(c);
    }
}
