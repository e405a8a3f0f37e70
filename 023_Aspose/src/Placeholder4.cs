/*
 * Decodes text stored as big-endian two-byte codes, looking each one up in charTable and writing
 * the replacement character for unknown codes.
 */
using System.Collections.Generic;
using System.Text;

internal sealed partial class Placeholder4
{
    private static readonly Dictionary<ushort, char> charTable;
    public static string DecodeText(byte[] data, int offset, int length)
    {
        StringBuilder builder = new StringBuilder(length / 2);
        // A trailing odd byte is skipped; bytes 0x12 and 0x34 form code 0x1234.
        for (int index = offset; index + 1 < offset + length; index += 2)
        {
            ushort code = (ushort)(data[index] << 8 | data[index + 1]);
            char mapped;
            builder.Append(charTable.TryGetValue(code, out mapped) ? mapped : '�');
        }
        return builder.ToString();
    }
}
