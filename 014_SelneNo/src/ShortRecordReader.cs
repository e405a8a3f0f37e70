/*
 * Turns a chunk of exactly two bytes into a ShortValueRecord holding them read as a big-endian
 * 16-bit value; GetCount always returns 1047.
 */
using System.Diagnostics.CodeAnalysis;

[Label]
internal sealed class ShortRecordReader : IChunkReader2
{
    #region Constructors
    public ShortRecordReader()
        : base()
    {
    }
    #endregion

    #region Methods
    public int GetCount()
    {
        return 1047;
    }

    public BinaryRecord ReadChunk(byte[] bytes)
    {
        var record = new ShortValueRecord();
        // Any other length, empty included, throws with the unfilled record attached.
        if (bytes.Length != 2)
            throw new PsdFormatException(StringTable.GetString(1522747440), record);

        record.SetValue(BigEndianConverter.ReadBigEndianInt16(bytes, 0));
        return record;
    }
    #endregion
}
