/*
 * Compresses a ConnectionDefinition into memory and wraps the bytes as Heading1-tagged content.
 * That content is paired with an Algorithm built from the given object identifier and placed
 * inside a Hint-tagged wrapper, which is returned as a ContentReader. An IOException becomes a
 * PackageException.
 */
using System.IO;

internal sealed class PartSerializer
{
    public ContentReader SerializePart(ConnectionDefinition definition, string identifier)
    {
        try
        {
            MemoryStream output = new MemoryStream();
            CompressionStream stream = new CompressionStream(output, -1);
            definition.pvy(stream);
            StreamUtil.CloseStream(stream);
            AlgorithmIdentifier4 content = new AlgorithmIdentifier4(StyleKeys.Heading1, new ChunkedByteArray(output.ToArray()));
            Algorithm algorithm = new Algorithm(new ObjectIdentifier(identifier));
            return new ContentReader(new AlgorithmIdentifier4(StyleKeys.Hint, new AlgorithmEntry(algorithm, content)));
        }
        catch (IOException exception)
        {
            throw new PackageException(StringPool.Lookup(-188285650), exception);
        }
    }
}
