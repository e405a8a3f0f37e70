/*
 * Derives character values from a key and the shared bit table. The constructor fills the first
 * key with each row-0 table byte XOR the matching ASCII key byte. The character methods then
 * combine these keys, a third key from the base class and row 1 of the table at one index.
 */
using System.Text;

internal sealed class TableEncoder : CipherBase
{
    internal TableEncoder(string key) : base(key)
    {
        byte[] keyBytes = Encoding.ASCII.GetBytes(key);
        for (int i = 0; i < GetFirstKey().Length; i++)
        {
            GetFirstKey()[i] = (byte)(LookupTables3.bitTable[0, i] ^ keyBytes[i]);
        }
        for (int i = 0; i < GetSecondKey().Length; i++)
        {
            // & binds tighter than |, so each byte is (table & key) | 12, which always sets bits 2
            // and 3; for example, a zero AND result gives 12.
            GetSecondKey()[i] = (byte)(LookupTables3.bitTable[0, i] & keyBytes[i] | 12);
        }
    }

    internal override char GetFirstChar(string text, int index)
    {
        return (char)(GetFirstKey()[index] ^ text[index]);
    }

    internal override char GetSecondChar(string text, int index)
    {
        return (char)(GetSecondKey()[index] | LookupTables3.bitTable[1, index]);
    }

    internal override char GetThirdChar(string text, int index)
    {
        char result = '0';
        // Indices 0, 3, 6 and so on use the second key OR the row-1 entry shifted left two bits.
        // Other indices OR the third key with the row-0 entry mod 2, because % binds tighter than
        // |.
        if (index % 3 == 0)
        {
            result = (char)(GetSecondKey()[index] | (LookupTables3.bitTable[1, index] << 2));
        }
        else
        {
            result = (char)(GetThirdKey()[index] | LookupTables3.bitTable[0, index] % 2);
        }

        return result;
    }

    internal override CipherBase CreateFrom(string key)
    {
        return new TableEncoder(key);
    }
}
