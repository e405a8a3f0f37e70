/*
 * Loads a binary Word document held in a compound container into a SessionContext2. It validates
 * the WordDocument stream, parses the CompObj records into settings, fills the payload of each
 * kind-1 record from the 1Table storage, then reads the numbered ObjectPool streams into the entry
 * list. source.dwui() decides whether the CompObj and pool streams are decompressed. Settings must
 * be set before LoadObjectData runs, because that method walks GetSettings().bitp().
 */
using System;
using System.IO;
using ZenbeMex;

internal class DocumentLoader3
{
    private readonly BinaryContainer container;

    internal DocumentLoader3(BinaryContainer docStream)
    {
        container = docStream;
    }

    internal SessionContext2 Load()
    {
        DataSource source = DataSource.dwuh(GetStream(container.bicv(), "WordDocument"));

        if (source == null)
            throw new FileCorruptedException("File corrupted - cannot extract MathML object.");

        // The encrypted check comes before the complex check, so a file that is both reports the
        // encryption error.
        if (source.dwuj())
            throw new UnsupportedFileFormatException("Word file is encrypted and no password is supplied");
        if (source.dwuk())
            throw new UnsupportedFileFormatException("Complex Word files in binary format are not supported.");

        SessionContext2 result = new SessionContext2(source);

        // Decompression errors raised inside ReadStreamBytes are not caught here, so they abort
        // the whole load.
        byte[] ctb = ReadStreamBytes(container.bicv(), "CompObj", source.dwui());
        if (ctb == null)
            throw new FileCorruptedException(
                "File corrupted - cannot extract MathML object (CompObj stream not found).");

        result.SetSettings(DocumentRecordReader.ReadAllRecords(ByteReader2.eyje(ctb), result.GetRegistry()));

        LoadObjectData(result);

        CompoundStorage pool = container.bicv().exnc("ObjectPool");
        if (pool != null)
        {
            // Pool streams are read as _0, _1, _2 and so on until the first missing name. With _0
            // and _1 present and _2 absent, two entries are added, and a later _3 is never read.
            int i = 0;
            while (true)
            {
                byte[] subTable = ReadStreamBytes(pool, "_" + i.ToString(), source.dwui());
                if (subTable == null)
                    break;
                result.GetEntries().Add(PartReader.bqlz(ByteReader2.eyje(subTable), result.GetRegistry()));
                i++;
            }
        }

        return result;
    }

    private void LoadObjectData(SessionContext2 data)
    {
        CompoundStorage tableStorage = container.bicv().exnc("1Table");

        foreach (ParseErrorInfo item in data.GetSettings().bitp())
        {
            // Only kind 1 records are looked up, using ToMessage() as the stream name inside
            // 1Table; records of other kinds keep whatever payload they had.
            if (item.kind == 1)
            {
                MemoryStream strm = tableStorage == null
                    ? null
                    : GetStream(tableStorage, item.ToMessage());
                // A missing 1Table storage or a missing stream logs a warning through the registry
                // and skips the record, so its payload is not assigned.
                if (strm == null)
                {
                    data.GetRegistry().bauz("FLD: ObjectLocation undefined. " + item.ToMessage() +
                                                " stream not found. The broken hyperlink is removed.");
                    continue;
                }

                byte[] fieldData = strm.ToArray();
                // A flag of 1 forces decompression, a flag of 0 follows the document-wide dwui()
                // setting, and any other flag value keeps the bytes as stored.
                bool useCompression = item.flags == 1 ||
                                      (item.flags == 0 && data.GetSource().dwui());

                try
                {
                    item.payload = useCompression ? Decompress(fieldData) : fieldData;
                }
                catch (Exception)
                {
                    // Even if the compression flag is set, the data can be stored uncompressed.
                    item.payload = fieldData;
                }
            }
        }
    }

    private static byte[] ReadStreamBytes(CompoundStorage storage, string streamName, bool isCompressed)
    {
        MemoryStream stream = GetStream(storage, streamName);
        if (stream == null) return null;

        byte[] result = stream.ToArray();
        if (!isCompressed) return result;

        return Decompress(result);
    }

    /// <summary>
    /// Gets the specified stream from the storage.
    /// </summary>
    /// <returns>Stream or null</returns>
    private static MemoryStream GetStream(CompoundStorage storage, string streamName)
    {
        MemoryStream result = storage.exna(streamName);
        if (result == null) return null;

        // ToArray copies the whole buffer regardless of position; the rewind matters for callers
        // that read the stream, such as DataSource.dwuh.
        result.Position = 0;
        return result;
    }

    /// <summary>
    /// Decompresses the given bytes and returns the result.
    /// </summary>
    internal static byte[] Decompress(byte[] input)
    {
        try
        {
            // The first attempt treats the input as raw deflate data. Only when that throws and
            // the first byte is 0x78, the usual zlib header byte, is it retried with
            // CompressionMode2.Default.
            return DeflateUtility.DecompressBytes(input, 0, CompressionMode2.None);
        }
        catch (Exception)
        {
            // Try with zlib header.
            if (input.Length > 2 && input[0] == 0x78)
                return DeflateUtility.DecompressBytes(input, 0, CompressionMode2.Default);

            // No zlib header, just rethrow the exception.
            throw;
        }
    }
}
