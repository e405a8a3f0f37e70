/// <summary>
/// Block cipher over 16-byte blocks held as four little-endian 32-bit words, run for 20 rounds with
/// a 44-word key table. Initialize must come first: it takes the key from a KeyBytes parameter,
/// builds the table in SetKey, and stores the direction that TransformBlock uses to pick
/// EncryptBlock or DecryptBlock. DecryptBlock undoes EncryptBlock's steps in reverse order with the
/// same table. Reset does nothing, since no state besides the table and the direction is kept
/// between blocks.
/// </summary>
internal sealed class TeaBlockCipher:IStreamTransform
{
    private static readonly int WordSize = 32;
    private static readonly int BytesPerWord = WordSize / 8;
    /** the number of rounds to perform */
    private static readonly int Rounds = 20;
    private static readonly int P32 = -1209970333;
    private static readonly int Q32 = -1640531527;
    private static readonly int LgW = 5;
    /** the expanded key array */
    private int[] expandedKey;
    private bool forEncryption;

    [System.Runtime.CompilerServices.SpecialName]
    public string GetText()
    {
        return StringPool.Lookup(-188396030);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public bool IsDone()
    {
        return false;
    }

    /// <summary>
    /// Returns the block size, 16 bytes, which TransformBlock also uses for its length checks.
    /// </summary>
    public int GetPosition()
    {
    	return 4 * BytesPerWord;
    }

    public void Initialize(bool forEncryption, CipherParameters par)
    {
    	// Any other parameter type throws ArgumentException naming the type, and the direction and
    	// key are left unchanged.
    	if (!(par is KeyBytes))
    	{
    		throw new System.ArgumentException(StringPool.Lookup(-188396012) + StreamUtil.GetTypeName(par));
    	}

    	this.forEncryption = forEncryption;
    	KeyBytes p = (KeyBytes)par;
        SetKey(p.GetKey());
    }

    public int TransformBlock(byte[] instr, int inOff, byte[] outputs, int outOff)
    {
        int num = GetPosition();
        // Calling TransformBlock before Initialize throws, since only SetKey sets expandedKey.
        if (expandedKey == null)
        {
            throw new System.InvalidOperationException(StringPool.Lookup(-188395782));
        }
        ArgumentGuard.CheckInputLength(instr, inOff, num, StringPool.Lookup(-188386451));
        ArgumentGuard.CheckOutputLength(outputs, outOff, num, StringPool.Lookup(-188389629));
        if (!this.forEncryption)
        {
            return this.DecryptBlock(instr, inOff, outputs, outOff);
        }
        return this.EncryptBlock(instr, inOff, outputs, outOff);
    }

    public void Reset()
    {
    }

    private void SetKey(byte[] key)
    {
        // Packs the key little-endian into words, rounding the count up; a 5-byte key {1,2,3,4,5}
        // gives 0x04030201 and 0x00000005. An empty key gives no words, so the first words[0]
        // access in the mixing loop throws.
        int[] words = new int[(key.Length + BytesPerWord - 1) / BytesPerWord];
        for (int i = key.Length - 1; i >= 0; i--)
        {
            words[i / BytesPerWord] = (words[i / BytesPerWord] << 8) + (key[i] & 255);
        }
        // Two pre-whitening words, two per round and two post-whitening words make 44 in all.
        expandedKey = new int[2 + 2 * Rounds + 2];
        expandedKey[0] = P32;
        for (int i = 1; i < expandedKey.Length; i++)
        {
            // Each entry is the previous one plus Q32, wrapping on overflow as unchecked int
            // arithmetic does.
            expandedKey[i] = expandedKey[i - 1] + Q32;
        }
        int iterations;
        // Mixing runs three passes over the longer of the two arrays, which is 132 steps for a
        // 16-byte key.
        if (words.Length > expandedKey.Length)
        {
            iterations = 3 * words.Length;
        }
        else
        {
            iterations = 3 * expandedKey.Length;
        }
        int a = 0;
        int b = 0;
        int keyIndex = 0;
        int wordIndex = 0;
        for (int k = 0; k < iterations; k++)
        {
            // a and b carry each step's result into the next, and both arrays are overwritten in
            // place while their indices cycle independently.
            a = RotateLeft(expandedKey[keyIndex] + a + b, 3);
            expandedKey[keyIndex] = a;
            b = RotateLeft(words[wordIndex] + a + b, a + b);
            words[wordIndex] = b;
            keyIndex = (keyIndex + 1) % expandedKey.Length;
            wordIndex = (wordIndex + 1) % words.Length;
        }
    }

    private int EncryptBlock(byte[] input, int inOff, byte[] output, int outOff)
    {
        int a = BytesToWord(input, inOff);
        int b = BytesToWord(input, inOff + BytesPerWord);
        int c = BytesToWord(input, inOff + BytesPerWord * 2);
        int d = BytesToWord(input, inOff + BytesPerWord * 3);
        // Pre-whitening touches only b and d; a and c get the last two table words after the
        // rounds.
        b += expandedKey[0];
        d += expandedKey[1];
        for (int i = 1; i <= Rounds; i++)
        {
            // t and u depend only on b and d, and their low five bits set the data-dependent
            // rotations of a and c.
            int t = RotateLeft(b * (2 * b + 1), LgW);
            int u = RotateLeft(d * (2 * d + 1), LgW);
            a ^= t;
            a = RotateLeft(a, u);
            a += expandedKey[2 * i];
            c ^= u;
            c = RotateLeft(c, t);
            c += expandedKey[2 * i + 1];
            // Rotates the four words left by one position so each takes a new role in the next
            // round.
            int temp = a;
            a = b;
            b = c;
            c = d;
            d = temp;
        }
        a += expandedKey[2 * Rounds + 2];
        c += expandedKey[2 * Rounds + 3];
        WordToBytes(a, output, outOff);
        WordToBytes(b, output, outOff + BytesPerWord);
        WordToBytes(c, output, outOff + BytesPerWord * 2);
        WordToBytes(d, output, outOff + BytesPerWord * 3);
        return 4 * BytesPerWord;
    }

    private int DecryptBlock(byte[] input, int inOff, byte[] output, int outOff)
    {
        int a = BytesToWord(input, inOff);
        int b = BytesToWord(input, inOff + BytesPerWord);
        int c = BytesToWord(input, inOff + BytesPerWord * 2);
        int d = BytesToWord(input, inOff + BytesPerWord * 3);
        c -= expandedKey[2 * Rounds + 3];
        a -= expandedKey[2 * Rounds + 2];
        for (int i = Rounds; i >= 1; i--)
        {
            // Undoes the register rotation first, since encryption did it last in each round.
            int temp = d;
            d = c;
            c = b;
            b = a;
            a = temp;
            int t = RotateLeft(b * (2 * b + 1), LgW);
            int u = RotateLeft(d * (2 * d + 1), LgW);
            c -= expandedKey[2 * i + 1];
            c = RotateRight(c, t);
            c ^= u;
            a -= expandedKey[2 * i];
            a = RotateRight(a, u);
            a ^= t;
        }
        d -= expandedKey[1];
        b -= expandedKey[0];
        WordToBytes(a, output, outOff);
        WordToBytes(b, output, outOff + BytesPerWord);
        WordToBytes(c, output, outOff + BytesPerWord * 2);
        WordToBytes(d, output, outOff + BytesPerWord * 3);
        return 4 * BytesPerWord;
    }

    private int RotateLeft(int value, int distance)
    {
        // The distance is masked to 0 to 31; when it is 0 the right shift is by 32, which C# masks
        // to 0, so the OR returns the value unchanged.
        return (value << (distance & (WordSize - 1))) | (int)((uint)value >> (WordSize - (distance & (WordSize - 1))));
    }

    private int RotateRight(int value, int distance)
    {
        return (int)((uint)value >> (distance & (WordSize - 1))) | (value << (WordSize - (distance & (WordSize - 1))));
    }

    private int BytesToWord(byte[] src, int srcOff)
    {
        int num = 0;
        for (int i = BytesPerWord - 1; i >= 0; i--)
        {
            // Little-endian: bytes 01 02 03 04 give 0x04030201.
            num = (num << 8) + (src[i + srcOff] & 255);
        }
        return num;
    }

    private void WordToBytes(int word, byte[] dst, int dstOff)
    {
        for (int i = 0; i < BytesPerWord; i++)
        {
            // The lowest byte is written first, reversing BytesToWord.
            dst[i + dstOff] = (byte)(word);
            word = (int)((uint)word >> 8);
        }
    }
}
