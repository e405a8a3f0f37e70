/*
 * Customizes the inherited codec by overwriting its last two encoding symbols and its padding
 * value, then rebuilds the decode table to match.
 */
using System.Buffers;



using System.Drawing.Imaging;




using System.Runtime.Versioning;

using System.Security;




internal sealed class LookupTableInitializer : Base64Codec
{
    public LookupTableInitializer()
    {
        encodeTable[encodeTable.Length - 2] = 45;
        encodeTable[encodeTable.Length - 1] = 95;
        padChar = 46;
        BuildDecodeTable();
    }
}
