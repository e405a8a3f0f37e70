using System.IO;

/// <summary>
/// Sized records start with a six-byte header, a UInt16 then an Int32, which the sized and
/// SkipRecord methods read and discard.
/// </summary>
internal sealed class BinaryRecordReader2
{
    internal BinaryRecordReader2(BinaryReader er)
    {
        m_reader = er;
    }

    /// <summary>
    /// Gets the encoding.
    /// </summary>
    internal System.Text.Encoding Encoding()
    {
        return m_text;
    }

    /// <summary>
    /// Sets encoding.
    /// </summary>
    internal void Encoding(System.Text.Encoding text)
    {
        m_text = text;
    }

    /// <summary>
    /// Skips the record header and reads Int32.
    /// </summary>
    internal int SkipSizedInt(int length)
    {
        m_reader.ReadUInt16();
        m_reader.ReadInt32();
        return m_reader.ReadInt32();
    }

    internal int ReadInt32()
    {
        return m_reader.ReadInt32();
    }

    /// <summary>
    /// Skips the record header and reads Int16.
    /// </summary>
    internal short ReadSizedShort(int length)
    {
        m_reader.ReadUInt16();
        m_reader.ReadInt32();
        return m_reader.ReadInt16();
    }

    /// <summary>
    /// Gets Int16 without length.
    /// </summary>
    internal short ReadInt16()
    {
        return m_reader.ReadInt16();
    }

    /// <summary>
    /// Gets UInt16 without length.
    /// </summary>
    internal ushort ReadUInt16()
    {
        return m_reader.ReadUInt16();
    }

    /// <summary>
    /// Gets UInt32 without length.
    /// </summary>
    internal uint ReadUInt32()
    {
        return m_reader.ReadUInt32();
    }

    /// <summary>
    /// Gets array of bytes with <paramref name="count"/> size.
    /// </summary>
    internal byte[] ReadBytes(int count)
    {
        return m_reader.ReadBytes(count);
    }

    internal string ReadString(int length)
    {
        return ReadTypedString(length, m_text);
    }

    internal string ReadPrefixedString()
    {
        return ReadLengthPrefixed(m_text);
    }

    /// <summary>
    /// Returns the unicode string, or the first string as backup.
    /// </summary>
    internal string ReadStringPreferUnicode(int length, int length2)
    {
        // The first string is always read before the second is looked for. The second is read only
        // if the next UInt16 equals length2; otherwise it stays in the stream. An empty second
        // string also falls back to the first.
        string first = ReadTypedString(length, m_text);
        string second = ReadStringIfType(length2, System.Text.Encoding.Unicode);

        if (!string.IsNullOrEmpty(second))
            return second;

        return first;
    }

    /// <summary>
    /// Reads the next UInt16 without moving the stream position.
    /// </summary>
    internal int PeekUInt16()
    {
        ushort chunkLength = m_reader.ReadUInt16();

        // Rewinds by setting Position, so the base stream must be seekable.
        m_reader.BaseStream.Position -= 2;

        return chunkLength;
    }

    internal void SkipRecord(int expectedLength)
    {
        m_reader.ReadUInt16();
        m_reader.ReadInt32();
    }

    private string ReadTypedString(int length, System.Text.Encoding encoding)
    {
        // This leading UInt16 is discarded; the Int32 after it is the byte count. Encoding must be
        // set before ReadString, ReadPrefixedString or ReadStringPreferUnicode, since GetString is
        // called on it.
        m_reader.ReadUInt16();
        return ReadLengthPrefixed(encoding);
    }

    /// <summary>
    /// Reads a length-prefixed string by given encoding.
    /// </summary>
    private string ReadLengthPrefixed(System.Text.Encoding encoding)
    {
        int length = m_reader.ReadInt32();
        // Near the end of the stream ReadBytes returns fewer bytes, and the shorter buffer is
        // decoded. A negative count makes BinaryReader throw.
        byte[] buffer = m_reader.ReadBytes(length);
        return encoding.GetString(buffer);
    }

    private string ReadStringIfType(int expectedLength, System.Text.Encoding encoding)
    {
        int chunkLength = PeekUInt16();
        if (chunkLength != expectedLength)
        {
            return string.Empty;
        }

        return ReadTypedString(expectedLength, encoding);
    }

    private readonly BinaryReader m_reader;
    private System.Text.Encoding m_text;
}
