/*
 * Reads a record stream in sequence: a header record must come first, then every following record
 * is read until the data ends. Both methods share one reader, so ReadHeader has to run before
 * ReadEntries.
 */
using System.Collections.Generic;
using System.IO;

internal sealed class TelraraReader
{
    private readonly BinaryStreamReader reader;

    public TelraraReader(Stream inStream)
    {
        reader = new BinaryStreamReader(inStream);
    }

    public List<BinaryRecord2> ReadRecords()
    {
        // Returns null when the first record is not a FileHeader2.
        if (ReadHeader() != null)
        {
            return ReadEntries();
        }

        return null;
    }

    public FileHeader2 ReadHeader()
    {
        FileHeader2 asn1Object = RecordWriter2.ReadRecord(reader) as FileHeader2;
        if (asn1Object != null)
        {
            asn1Object.Read(reader);
            return asn1Object;
        }

        return null;
    }

    public List<BinaryRecord2> ReadEntries()
    {
        List<BinaryRecord2> stack = new List<BinaryRecord2>();
        while (reader.HasMoreData())
        {
            BinaryRecord2 asn1Object = RecordWriter2.ReadRecord(reader);
            asn1Object.Read(reader);
            // Records whose format GUID equals FooterBlock.EmptyGuid are still read, which
            // advances the stream, but are left out of the result.
            if (asn1Object.GetFormatGuid() != FooterBlock.EmptyGuid)
            {
                stack.Add(asn1Object);
            }
        }

        return stack;
    }
}
