/*
 * Reads a block made of a count byte followed by that many bytes, and formats them for display.
 */
using System.Text;

internal sealed class PaletteRecord2 : FlaggedBlock
{
    public byte count;
    public byte[] bytes;

    public PaletteRecord2(BitReader4 reader, ulong size)
        : base(reader, BlockKind.pixi, size)
    {
        // The count comes first and sizes the array. A count of 0 reads nothing more and leaves an
        // empty array.
        count = (byte)reader.ReadBits(8);
        bytes = new byte[count];
        for (int index = 0; index < count; index++)
        {
            bytes[index] = (byte)reader.ReadBits(8);
        }
    }

    public string Describe4()
    {
        StringBuilder builder = new StringBuilder();
        // The values are joined with single spaces and no trailing space; for example, {8, 8, 8}
        // becomes "8 8 8".
        for (int index = 0; index < bytes.Length; index++)
        {
            builder.Append(bytes[index].ToString());
            if (index < bytes.Length - 1)
                builder.Append(' ');
        }
        string values = builder.ToString();
        return string.Format(StringTable.GetString(1523033010), type, count, values);
    }
}
