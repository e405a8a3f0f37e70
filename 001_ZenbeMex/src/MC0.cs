/*
 * Converts a byte-encoded document between two LUy forms in memory, returning the re-serialized
 * bytes.
 */
using System.IO;
using ZenbeMex;

internal sealed class MC0 : QUe
{
    public MC0()
    {
    }

    public byte[] QUeiFd(byte[] data, Document document, LUy source, LUy target, Nf options)
    {
        using (MemoryStream input = new MemoryStream(data))
        {
            // Parses the input in the context of the given document, then converts from source to
            // target.
            vC0 converted = gC0.d(input, document).O(source, target);
            using MemoryStream memoryStream = new MemoryStream();
            converted.n(memoryStream, options);
            data = memoryStream.ToArray();
        }

        return data;
    }
}
