/*
 * Turns bytes into lowercase hex, two digits per byte, so {0x0A, 0xFF} gives "0aff".
 */
using System.Text;

internal static class HexConverter
{
    public static string ToHexString(byte[] data)
    {
        StringBuilder builder = new StringBuilder(data.Length * 2);
        for (int i = 0; i < data.Length; i++)
        {
            builder.Append(data[i].ToString("x2"));
        }

        return builder.ToString();
    }
}
