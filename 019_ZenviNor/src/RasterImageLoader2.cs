/*
 * Decodes a byte array into a TextRecord3 by reading the bytes as text, parsing it with
 * XmpMetadataReader, and storing that reader's configuration as the payload.
 */
using System;
using System.IO;

[StringValue]
internal sealed class RasterImageLoader2 : IBlobDecoder
{
    [System.Runtime.CompilerServices.SpecialName]
    public int GetVersion()
    {
        return 1060;
    }

    public BinaryRecord Decode(byte[] bytes)
    {
        if (bytes == null)
            throw new ArgumentNullException("bytes");
        TextRecord3 record = new TextRecord3();
        // An empty array gives a record with no payload; otherwise the whole array is read with an
        // encoding named by ResourceStrings2.
        if (bytes.Length != 0)
        {
            BinaryStreamHelper helper = new BinaryStreamHelper(EncodingHelper2.GetEncoding(ResourceStrings2.GetString(-923320697)));
            using (MemoryStream memoryStream = new MemoryStream(bytes))
            {
                XmpMetadataReader reader = new XmpMetadataReader(helper.ReadString(memoryStream, bytes.Length));
                record.SetPayload(reader.GetConfiguration());
            }
        }

        return record;
    }
}
