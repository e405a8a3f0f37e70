using System.IO;

#pragma warning disable 1591

internal sealed class TypedNodeReader : HelperBase
{
    private readonly PngSignatureRecord mRecord;

    /// <summary>
    /// Reads exactly one decoder and throws IOException, naming what was found, when it is not a
    /// PNG signature record.
    /// </summary>
    public TypedNodeReader(PeekableStream stream)
    {
        DefaultPlaceholder next = stream.ReadNextDecoder();

        PngSignatureRecord record = next as PngSignatureRecord;

        if (record == null)
        {
            string id = null;

            if (next != null)
                id = next.ToString();

            throw new IOException(StringTable2.Lookup(-2077980779) + id);
        }

        mRecord = record;
    }

}
