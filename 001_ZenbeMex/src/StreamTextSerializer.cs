/*
 * Writes text-run data in three forms: binary through CompactSerializer, encoded through
 * ExpandedSerializer, and a text file that carries the binary form as hex. Both stream forms go
 * through WriteToStream, which gathers the builder's codes and passes them with the properties and
 * the chunked flag to PartWriter.
 */
using System.IO;

internal sealed class StreamTextSerializer : Builder
{
    private readonly bool chunked;

    public StreamTextSerializer(TextRunProperties properties, bool chunked)
        : base(properties)
    {
        this.Initialize();
        this.chunked = chunked;
    }

    public override void WriteBinary(Stream stream)
    {
        this.WriteToStream(stream, new CompactSerializer());
    }

    public override void WriteEncoded(Stream stream)
    {
        this.WriteToStream(stream, new ExpandedSerializer());
    }

    public override void WriteTextFile(Stream stream)
    {
        // Removes every occurrence of a separator string from the key before it is written.
        string formatSettingString = this.GetProperties().GetKey().Replace(StringTable.GetString(1247032340), string.Empty);

        StreamWriter req = new StreamWriter(stream);
        req.WriteLine(StringTable.GetString(1247144456));
        MemoryStream temp = new MemoryStream();
        byte[] tempArray;
        try
        {
            StreamWriter fontData = new StreamWriter(temp);
            fontData.WriteLine(StringTable.GetString(1247144409));
            // Flushed before WriteBinary so the text line lands ahead of the binary bytes in temp;
            // the byte count written below includes that line.
            fontData.Flush();
            this.WriteBinary(temp);
            tempArray = temp.ToArray();
        }
        finally
        {
            temp.Dispose();
        }

        req.WriteLine(StringTable.GetString(1247144393), formatSettingString, tempArray.Length);
        req.WriteLine(StringTable.GetString(1247144378));
        req.WriteLine(ToHexString(tempArray));
        req.WriteLine(StringTable.GetString(1247037665));
        req.Flush();
    }

    private static string ToHexString(byte[] bytes)
    {
        System.Text.StringBuilder hex = new System.Text.StringBuilder();
        for (int i = 0; i < bytes.Length; i++)
        {
            // Breaks the line before every 36th byte after the first, so 80 bytes give lines of
            // 36, 36 and 8.
            if (i > 0 && i % 36 == 0)
            {
                hex.AppendLine();
            }

            hex.AppendFormat(StringTable.GetString(1247144328), bytes[i]);
        }

        return hex.ToString();
    }

    private void WriteToStream(Stream stream, IStreamStore store)
    {
        IndexedList<int> codes = new IndexedList<int>();
        for (int i = 0; i < this.GetCodes().GetCount(); i++)
        {
            int code = this.GetCodes().GetAt(i);
            // Keyed by the code itself, so duplicate codes collapse into one entry.
            codes[code] = code;
        }

        PartWriter.WriteTextDocument(this.GetProperties(), codes, stream, this.chunked, store);
    }

    protected override int PassThrough(int value)
    {
        return value;
    }

    public override bool IsFlagged
    {
        get { return false; }
    }
}
