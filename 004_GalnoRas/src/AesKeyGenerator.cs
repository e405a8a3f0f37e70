/*
 * Derives an AES key and IV from the strings returned by bejo and bejp and builds an AesManaged
 * instance from them. Each string is cut or padded to an allowed length by PadToSize, then encoded
 * as ASCII, so the byte count equals the character count. A 16- or 32-character key gives a 128-
 * or 256-bit key, and the IV always comes out at 16 bytes.
 */
using System.Diagnostics;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
internal sealed class AesKeyGenerator : CipherFactoryBase
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static int[] keySizes;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static int[] ivSizes;
    static AesKeyGenerator()
    {
        AesKeyGenerator.keySizes = new int[]
        {
            16,
            32
        };
        AesKeyGenerator.ivSizes = new int[]
        {
            16
        };
    }
    protected override SymmetricAlgorithm CreateAlgorithm(string name)
    {
        byte[] array = this.GetKeyBytes();
        byte[] rgbIV = this.GetIvBytes(array.Length);
        int keyLength = array.Length;
        // KeySize is assigned before Key because setting KeySize drops the current key; in the
        // other order the explicit key would be lost.
        return new AesManaged
        {
            KeySize = keyLength * 8,
            Key = array,
            IV = rgbIV
        };
    }
    private string GetKeyString()
    {
        return AesKeyGenerator.PadToSize(bejo(), AesKeyGenerator.keySizes, 0);
    }
    private string GetIvString(int maxLength)
    {
        return AesKeyGenerator.PadToSize(bejp(), AesKeyGenerator.ivSizes, maxLength);
    }
    internal static string PadToSize(string source, int[] sizes, int maxLength)
    {
        string text = source;
        int length = text.Length;
        // The last entry is used as the maximum, so the sizes arrays must be in ascending order.
        int num = sizes.LastOrDefault<int>();
        if (length > num)
        {
            text = text.Substring(0, num);
        }
        else
        {
            // Characters are copied from the start of the growing text, so short input repeats
            // cyclically: "abcdefghij" (10) becomes "abcdefghijabcdef" (16). A 20-character key is
            // padded to 32, not cut to 16. An empty source throws IndexOutOfRangeException at
            // text[0].
            for (int i = 0; !sizes.Contains(length); i++)
            {
                text += text[i].ToString();
                length = text.Length;
            }
        }
        // The IV is called with the key length (16 or 32), and its padded length is 16, so this
        // cut never changes it.
        if (maxLength > 0 && text.Length > maxLength)
        {
            text = text.Substring(0, maxLength);
        }
        return text;
    }
    private byte[] GetKeyBytes()
    {
        string s = this.GetKeyString();
        return Encoding.ASCII.GetBytes(s);
    }
    private byte[] GetIvBytes(int maxLength)
    {
        string s = this.GetIvString(maxLength);
        return Encoding.ASCII.GetBytes(s);
    }
}
