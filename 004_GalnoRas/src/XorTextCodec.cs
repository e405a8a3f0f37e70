/*
 * Derives three byte arrays from an ASCII string by mixing it with rows of LookupTables3.bitTable.
 * It returns characters computed from those arrays and table rows for a given index, and
 * CreateFrom builds an instance for another string.
 */
using System.Text;

internal sealed class XorTextCodec : CipherBase
{
    internal XorTextCodec(string textToObfuscate) : base(textToObfuscate)
    {
        byte[] chars = Encoding.ASCII.GetBytes(textToObfuscate);
        byte[] reversedChars = Encoding.ASCII.GetBytes(textToObfuscate);
        System.Array.Reverse(reversedChars, 0, reversedChars.Length);
        // The loop runs to the length of aess(), so the text must supply at least that many ASCII
        // bytes.
        for (int i = 0; i < this.aess().Length; i++)
        {
            this.aess()[i] = (byte)(LookupTables3.bitTable[2, i] ^ chars[i]);
            // The byte cast wraps the sum modulo 256.
            this.aest()[i] = (byte)(LookupTables3.bitTable[1, i] + reversedChars[i] - 50);
            this.aesu()[i] = (byte)(LookupTables3.bitTable[0, i] | chars[i] & 0x33);
        }
    }

    internal override char GetFirstChar(string text, int index)
    {
        // Precedence adds 5 to the character before the XOR.
        return (char)(this.aess()[index] ^ text[index] + 5);
    }

    internal override char GetSecondChar(string text, int index)
    {
        return (char)(this.aest()[index] | LookupTables3.bitTable[1, index]);
    }

    internal override char GetThirdChar(string text, int index)
    {
        char result = '0';
        // Indexes divisible by three OR with table row 0 minus 10; all others use row 1.
        if (index % 3 == 0)
        {
            result = (char)(this.aesu()[index] | LookupTables3.bitTable[0, index] - 10);
        }
        else
        {
            result = (char)(this.aesu()[index] | LookupTables3.bitTable[1, index]);
        }

        return result;
    }

    internal override CipherBase CreateFrom(string text)
    {
        return new XorTextCodec(text);
    }
}
