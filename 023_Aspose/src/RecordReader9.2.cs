using System.IO;
using System.Text;

internal sealed class RecordReader9 : HeaderReaderBase2
{
    public RecordReader9() { }

    internal override Record2 ReadHeader(BinaryReader reader)
    {
        // The record is a 256-byte block after the base header: a 128-byte title, then two 64-byte
        // fields.
        var field = new TitledEntry((CellRef)new TableReader2().ReadHeader(reader));
        field.SetData(reader.ReadBytes(256));

        field.SetTitle(RecordReader9.ReadUnicodeString(field.GetData(), 0, 128));
        field.SetSubtitle(RecordReader9.ReadUnicodeString(field.GetData(), 128, 64));
        field.SetCategory(RecordReader9.ReadUnicodeString(field.GetData(), 192, 64));

        return field;
    }

    /// <summary>
    /// Extracts a NULL-terminated string from a byte array, when the maximum length
    /// of the string is known.
    /// </summary>
    /// <param name="buffer">Buffer to get the string from</param>
    /// <param name="start">Offset into the byte array where the string begins</param>
    /// <param name="length">Length of the array to extract the string from</param>
    /// <returns>A string</returns>
    internal static string ReadUnicodeString(byte[] buffer, int start, int length)
    {
        // If no terminator is found the whole length is decoded, cut at the end of the buffer;
        // the loop bound is clipped so x + 1 stays inside the buffer.
        start = System.Math.Min(start, buffer.Length);
        var index = System.Math.Min(start + length, buffer.Length);

        for (var x = start; x < System.Math.Min(buffer.Length - 1, start + length); x += 2) // - 1 because we check two characters
        {
            // Only the even offset is checked in steps of two, so a terminator must start on a
            // code unit boundary from start.
            if ((buffer[x] == 0) && (buffer[x + 1] == 0))
            {
                index = x;
                break;
            }
        }
        return Encoding.Unicode.GetString(buffer, start, index - start);
    }
}
