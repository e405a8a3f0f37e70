/*
 * Derives key and mask byte arrays from an ASCII string through two rows of a shared byte table,
 * then uses them to compute characters index by index. The constructor must fill the key first
 * because each mask byte is computed from the key byte at the same index. CreateNext builds a
 * fresh state from new text.
 */
using System.Text;

internal sealed class MaskedKeyState : CipherBase
{
    internal MaskedKeyState(string text) : base(text)
    {
        byte[] bytes = Encoding.ASCII.GetBytes(text);
        // The text's byte at index i is read for each key position, so the text must be at least
        // as long as the key array.
        for (int i = 0; i < GetKeyBytes().Length; i++)
        {
            GetKeyBytes()[i] = (byte)((LookupTables2.byteTable[0, i] & bytes[i]) | LookupTables2.byteTable[1, i]);
        }
        for (int i = 0; i < GetMaskBytes().Length; i++)
        {
            GetMaskBytes()[i] = (byte)(GetKeyBytes()[i] ^ (LookupTables2.byteTable[1, i] | bytes[i]));
        }
    }

    internal override char ComputeKeyChar(string text, int index)
    {
        // Because + binds tighter than ^, the text character plus the mask byte minus the offset
        // byte is computed first, and that sum is then XORed with the key byte.
        return (char)(GetKeyBytes()[index] ^ text[index] + GetMaskBytes()[index] - GetOffsetBytes()[index]);
    }

    internal override char ComputeMaskChar(string text, int index)
    {
        return (char)(GetMaskBytes()[index] | LookupTables2.byteTable[1, index]);
    }

    internal override char ComputeFillChar(string text, int index)
    {
        char c = '0';
        if (index % 3 == 0)
        {
            c = (char)(GetMaskBytes()[index] | LookupTables2.byteTable[1, index]);
        }
        else
        {
            c = (char)(GetMaskBytes()[index] | LookupTables2.byteTable[1, index]);
        }
        return c;
    }

    internal override CipherBase CreateNext(string text)
    {
        return new MaskedKeyState(text);
    }
}
