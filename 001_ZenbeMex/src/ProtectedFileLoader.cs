/// <summary>
/// Reads a document's bytes from a CharacterMapper through a temporary memory stream, which is
/// disposed before the bytes are used. It then XORs the first 32 bytes with a key built from the
/// file name and wraps the result in a PackageFolder. The file name without its extension must
/// parse as a Guid, or key creation throws.
/// </summary>
internal static class ProtectedFileLoader
{
    public static PackageFolder LoadDocument(CharacterMapper mapper, string fileName)
    {
        System.IO.MemoryStream stream = new System.IO.MemoryStream();
        byte[] bytes;
        try
        {
            mapper.LoadRegularStream(stream);
            bytes = StreamBytes.facu(stream);
        }
        finally
        {
            stream.Dispose();
        }
        return CreateFolder(bytes, fileName);
    }

    private static PackageFolder CreateFolder(byte[] data, string fileName)
    {
        byte[] content = Deobfuscate(data, fileName);
        PackageFolder folder = new PackageFolder(fileName, StringTable.cgza(1247204466));
        folder.dlms().Write(content, 0, content.Length);
        return folder;
    }

    private static byte[] Deobfuscate(byte[] data, string fileName)
    {
        byte[] key = GetKey(fileName);
        for (int i = 0; i < 32; i++)
        {
            // The key is read backwards and repeats. With a 16-byte key, byte 0 uses key[15], byte
            // 15 uses key[0] and byte 16 uses key[15] again. The array is changed in place and
            // must hold at least 32 bytes.
            int keyIndex = key.Length - i % key.Length - 1;
            data[i] ^= key[keyIndex];
        }
        return data;
    }

    private static byte[] GetKey(string fileName) => EmptyBytes.craj(new System.Guid(System.IO.Path.GetFileNameWithoutExtension(fileName)));
}
