/// <summary>
/// Maps text to and from indices into a fixed alphabet. Alphabets of up to 256 symbols use one byte
/// per character; larger alphabets use two bytes, high byte first. Encoder and decoder must
/// therefore be built from the same alphabet in the same order.
/// </summary>
internal sealed class BaseEncoder : ITextEncoder
{
    public BaseEncoder(string alphabet)
        : this(alphabet.ToCharArray())
    {
    }

    private readonly System.Collections.Generic.IDictionary<char, int> symbolIndex = new System.Collections.Generic.Dictionary<char, int>();

    private readonly System.Collections.Generic.IList<char> symbols = new System.Collections.Generic.List<char>();
    public BaseEncoder(char[] alphabet)
    {
        for (int i = 0; i != alphabet.Length; i++)
        {
            // Duplicate symbols throw, because each character must map to exactly one index.
            if (symbolIndex.ContainsKey(alphabet[i]))
            {
                throw new System.ArgumentException(StringTable.GetString(1246141496) + alphabet[i].ToString());
            }
            symbolIndex.Add(alphabet[i], i);
            symbols.Add(alphabet[i]);
        }
    }

    public int SymbolCount() => symbols.Count;

    public byte[] Encode(char[] text)
    {
        byte[] result;
        // An empty alphabet also takes this branch, and then any nonempty text throws.
        if (symbols.Count <= 256)
        {
            result = new byte[text.Length];
            for (int i = 0; i != text.Length; i++)
            {
                int value;
                if (!symbolIndex.TryGetValue(text[i], out value))
                {
                    // A character outside the alphabet throws InvalidOperationException instead of
                    // being skipped.
                    throw new System.InvalidOperationException();
                }
                result[i] = (byte)value;
            }
        }
        else
        {
            result = new byte[text.Length * 2];
            for (int i = 0; i != text.Length; i++)
            {
                int value;
                if (!symbolIndex.TryGetValue(text[i], out value))
                {
                    throw new System.InvalidOperationException();
                }
                // For example, index 258 in a 300-symbol alphabet is written as the bytes 1 and 2.
                result[i * 2] = (byte)(value >> 8);
                result[i * 2 + 1] = (byte)value;
            }
        }
        return result;
    }

    public char[] Decode(byte[] data)
    {
        char[] result;
        if (symbols.Count <= 256)
        {
            result = new char[data.Length];
            for (int i = 0; i != data.Length; i++)
            {
                // A byte at or beyond the alphabet size makes the list indexer throw.
                result[i] = symbols[(int)data[i]];
            }
        }
        else
        {
            if ((data.Length & 1) != 0)
            {
                // Two-byte mode requires an even byte count.
                throw new System.ArgumentException(StringTable.GetString(1246141461));
            }
            result = new char[data.Length / 2];
            for (int i = 0; i != data.Length; i += 2)
            {
                // Rebuilds the index from the high and low bytes: 1 and 2 give 258.
                result[i / 2] = symbols[(int)data[i] << 8 | (int)data[i + 1]];
            }
        }
        return result;
    }
}
