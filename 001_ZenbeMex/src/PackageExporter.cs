/*
 * Serializes stored encryption data into a document-bytes wrapper. Export reads a binding object
 * from the stream, saves the data through a writer opened over a memory buffer, and pairs the
 * binding with the resulting bytes.
 */
using System;
using System.IO;

internal sealed class PackageExporter
{
    private readonly EncryptionInfo source;

    public PackageExporter(byte[] data) : this(EncryptionInfo.FromObject(data))
    {
    }

    public PackageExporter(EncryptionInfo data)
    {
        if (data == null)
            throw new ArgumentNullException(StringTable.Get(1246129210));

        source = data;
    }

    public DocumentBytesWrapper Export(IObjectStream objectStream)
    {
        try
        {
            Binding binding = (Binding)objectStream.ReadObject();

            MemoryStream str = new MemoryStream();

            using (Stream stream = objectStream.OpenWriter(str).GetStream())
            {
                source.SaveTo(stream);
            }

            BinaryValue value = BinaryValue.FromBytesTrusted(str.ToArray());
            return new DocumentBytesWrapper(new EncodedKeyPair(binding, (Asn1Factory)value));
        }
        catch (IOException)
        {
            throw new InvalidOperationException(StringTable.Get(1246129207));
        }
    }
}
