/// <summary>
/// Decodes characters of an encoded string by position. The constructor fills three per-index byte
/// arrays from rows 0–2 of LookupTables3.bitTable and the ASCII key bytes, using XOR, adding half
/// the reversed key's byte, and subtracting a third of the key's byte. The key must have at least
/// aess().Length bytes. GetFirstChar XORs a key byte with the encoded character plus 0x11. The
/// second and third characters depend only on the index, not on the encoded text.
/// </summary>
internal sealed class TableDecoder : CipherBase
{
    internal TableDecoder(string key) : base(key)
    {
        byte[] keyStr = System.Text.Encoding.ASCII.GetBytes(key);
        byte[] keyStr2 = System.Text.Encoding.ASCII.GetBytes(key);
        System.Array.Reverse(keyStr2, 0, keyStr2.Length);
        for (int idx = 0; idx < aess().Length; idx++)
        {
            this.aess()[idx] = (byte)(LookupTables3.bitTable[0x00, idx] ^ keyStr[idx]);
            this.aest()[idx] = (byte)(LookupTables3.bitTable[0x01, idx] + (keyStr2[idx] / 0x02));
            this.aesu()[idx] = (byte)(LookupTables3.bitTable[0x02, idx] - (keyStr[idx] / 0x03));
        }
    }

    internal override char GetFirstChar(string enc_str, int idx)
    {
        byte[] key_data = aess();
        byte key = key_data[idx];
        ushort res = (ushort)(key ^ ((uint)enc_str[idx] + 0x11));
        return (char)res;
    }

    internal override char GetSecondChar(string enc_str, int idx)
    {
        byte[] key_data = aest();
        byte key = key_data[idx];
        ushort res = (ushort)(key ^ ((0xCC) | LookupTables3.bitTable[0x01, idx]));
        return (char)res;
    }

    internal override char GetThirdChar(string enc_str, int idx)
    {
        char res;
        if ((idx % 0x03) == 0x00)
        {
            res = (char)(aesu()[idx] / LookupTables3.bitTable[0x00, idx]);
        }
        else
        {
            res = (char)((aesu()[idx] * LookupTables3.bitTable[0x01, idx]) / 0x0C);
        }

        return res;
    }

    internal override CipherBase CreateFrom(string key)
    {
        return new TableDecoder(key);
    }
}
