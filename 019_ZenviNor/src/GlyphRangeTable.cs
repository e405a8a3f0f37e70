/*
 * Parses one table from a BinaryStreamReader in a fixed order, all multi-byte fields big-endian:
 * the leading fields, platform and encoding bytes, a start and end code, an 8-byte bit-reversed
 * key, then one 16-bit glyph value per code in the range. After construction, the parsed values
 * can only be read through accessors; SetEnabled is the only mutator.
 */
using System.Collections.Generic;

internal sealed class GlyphRangeTable
{
    private ushort format;

    private int id;

    private aamf platform;

    private wan encoding;

    private int startCode;

    private int endCode;

    private FlagBits key;

    private System.Collections.Generic.Dictionary<int, int> glyphMap;

    /// <summary>
    /// Starts true and is changed only through SetEnabled.
    /// </summary>
    private bool enabled = true;

    public GlyphRangeTable(BinaryStreamReader reader)
    {
        Read(reader);
    }

    private void Read(BinaryStreamReader reader)
    {
        // The first 16-bit field, the header size, is read and thrown away; the second one is the
        // table id.
        reader.ReadBigEndianUInt16();
        // The same value is stored both as format and as id; Id() returns it.
        format = reader.ReadBigEndianUInt16();
        id = format;

        platform = (aamf)(reader.ReadByte() & 0xFF);
        encoding = (wan)(reader.ReadByte() & 0xFF);
        startCode = reader.ReadBigEndianUInt16();
        endCode = reader.ReadBigEndianUInt16();

        byte[] array = new byte[8];
        for (int i = 0; i < 8; i++)
        {
            // Each of the eight key bytes has its bit order reversed before FlagBits is built from
            // them.
            array[i] = BitHelpers.ReverseBits8(reader.ReadByte());
        }

        key = new FlagBits(array);
        // The capacity is the inclusive range size; if endCode is more than one below startCode it
        // is negative and the Dictionary constructor throws ArgumentOutOfRangeException.
        glyphMap = new Dictionary<int, int>(endCode - startCode + 1);
        // Reads one ushort per code, inclusive at both ends. For example, startCode 32 and endCode
        // 34 read three values; if the middle one is 65535, the map holds only keys 32 and 34.
        for (int j = startCode; j <= endCode; j++)
        {
            int num = reader.ReadBigEndianUInt16();
            if (num != 65535)
            {
                glyphMap.Add(j, num);
            }
        }

        System.Console.WriteLine();
    }

    public int Id()
    {
        return id;
    }

    internal aamf Platform()
    {
        return platform;
    }

    internal wan Encoding()
    {
        return encoding;
    }

    public int StartCode()
    {
        return startCode;
    }

    public int EndCode()
    {
        return endCode;
    }

    internal FlagBits Key()
    {
        return key;
    }

    public bool IsEnabled()
    {
        return enabled;
    }

    public void SetEnabled(bool value)
    {
        enabled = value;
    }

    /// <summary>
    /// Returns the dictionary field itself, so changes made by a caller are seen by this table.
    /// </summary>
    public System.Collections.Generic.Dictionary<int, int> GlyphMap()
    {
        return glyphMap;
    }
}
