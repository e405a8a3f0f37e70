using System.IO;

internal sealed class EmbeddedDocumentReader : IMathImporter
{
    public EmbeddedDocumentReader()
        : base()
    {
    }

    /// <summary>
    /// Reads the given bytes and imports them into an <see cref="ZenbeMex.Document"/>.
    /// </summary>
    /// <param name="bytes">The bytes to read; a trailing zero byte is ignored.</param>
    /// <param name="d">The target document object to import the result into.</param>
    /// <returns>The reader that performed the import.</returns>
    private static WordMlReader ReadDocument(byte[] bytes, ZenbeMex.Document d)
    {
        // One trailing zero byte is left out of the stream. An empty array throws, because the
        // last index is -1.
        Stream stream = new MemoryStream(bytes, 0, bytes[bytes.Length - 1] == 0 ? bytes.Length - 1 : bytes.Length);
        Stream s = new StreamReader(stream).BaseStream;

        var reader = NodeListener.bvnk(s, d);

        reader.ImportNodes();

        return reader;
    }
}
