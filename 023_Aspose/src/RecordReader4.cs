using System.IO;
using System.Text;

/// <summary>
///     Reads a record made of a header, two Unicode text fields, three values and profile data.
/// </summary>
internal sealed class RecordReader4 : RecordReaderBase
{
    /// <summary>
    ///     Initializes a new instance of the <see cref="RecordReader4" /> class.
    /// </summary>
    public RecordReader4()
    {
    }

    /// <summary>
    ///     Reads the record from the specified <see cref="BinaryReader" />.
    /// </summary>
    /// <param name="reader">Binary reader to load the record from.</param>
    /// <returns>The record read.</returns>
    internal override Record4 ReadRecord(BinaryReader reader)
    {
        IRecord header = new IRecord((FontFactory)new HeaderParser().Parse(reader));

        // If fewer than 192 bytes remain, GetString throws because the slices run past the array.
        // Each string ends at its first null character.
        byte[] s = reader.ReadBytes(192);

        // The first 128 bytes hold 64 UTF-16 characters and the next 64 hold 32. The field order
        // must match the stored layout.
        header.d(Encoding.Unicode.GetString(s, 0, 128).Split('\0')[0]);
        header.v(Encoding.Unicode.GetString(s, 128, 64).Split('\0')[0]);
        // Each of the three values is preceded by 4 skipped bytes.
        reader.BaseStream.Seek(4, SeekOrigin.Current);
        header.v(reader.ReadUInt32());
        reader.BaseStream.Seek(4, SeekOrigin.Current);
        header.t(reader.ReadUInt32());
        reader.BaseStream.Seek(4, SeekOrigin.Current);
        header.B(reader.ReadUInt32());
        header.d((ProfileData)new ProfileReader().Read(reader));
        header.d(reader.ReadInt16());

        return header;
    }
}
