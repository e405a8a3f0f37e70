internal sealed partial class SubstitutionCipher : System.Security.Cryptography.SymmetricAlgorithm
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private static byte[] substitutionTable;

    /// <summary>
    /// Sets a 32-bit block, an 80-bit key (10 bytes), ECB mode and no padding.
    /// </summary>
    public SubstitutionCipher()
    {
        LegalBlockSizesValue = new System.Security.Cryptography.KeySizes[1] { new System.Security.Cryptography.KeySizes(32, 32, 0) };
        LegalKeySizesValue = new System.Security.Cryptography.KeySizes[1] { new System.Security.Cryptography.KeySizes(80, 80, 0) };
        BlockSizeValue = 32;
        KeySizeValue = 80;
        ModeValue = System.Security.Cryptography.CipherMode.ECB;
        PaddingValue = System.Security.Cryptography.PaddingMode.None;
    }

    /// <summary>
    /// The IV is ignored; only the key and the direction reach the transform.
    /// </summary>
    public override System.Security.Cryptography.ICryptoTransform CreateDecryptor(byte[] key, byte[] iv)
    {
        CipherTransform transform = new CipherTransform(key, encrypting: false);
        return transform;
    }

    public override System.Security.Cryptography.ICryptoTransform CreateEncryptor(byte[] key, byte[] iv)
    {
        CipherTransform transform = new CipherTransform(key, encrypting: true);
        return transform;
    }

    public override void GenerateIV()
    {
        throw new System.NotSupportedException();
    }

    public override void GenerateKey()
    {
        throw new System.NotSupportedException();
    }

    /// <summary>
    /// A keyed mixing of a 16-bit word in four substitution steps. Each step XORs a table lookup
    /// with an earlier byte. Key bytes are taken in a cycle from index 4*t mod 10. For example, t =
    /// 3 uses key bytes 2, 3, 4 and 5.
    /// </summary>
    private static ushort RoundFunction(byte[] key, int t, ushort x)
    {
        byte b = (byte)(x >> 8);
        byte @byte = (byte)x;
        byte b2 = (byte)(substitutionTable[@byte ^ key[4 * t % 10]] ^ b);
        byte b3 = (byte)(substitutionTable[b2 ^ key[(4 * t + 1) % 10]] ^ @byte);
        byte b4 = (byte)(substitutionTable[b3 ^ key[(4 * t + 2) % 10]] ^ b2);
        byte b5 = (byte)(substitutionTable[b4 ^ key[(4 * t + 3) % 10]] ^ b3);
        return (ushort)((b4 << 8) + b5);
    }

    /// <summary>
    /// Splits the block into two big-endian 16-bit halves and runs 24 rounds, two in each loop
    /// pass. Each round updates one half with the round function of the other half, XORed with the
    /// round counter. Encryption counts t from 0 up to 23. Decryption counts down from 23, so it
    /// runs the same rounds in reverse order.
    /// </summary>
    private static void ProcessBlock(byte[] key, byte[] input, int inputOffset, byte[] output, int outputOffset, bool encrypting)
    {
        int num;
        int num2;
        if (encrypting)
        {
            num = 1;
            num2 = 0;
        }
        else
        {
            num = -1;
            num2 = 23;
        }
        ushort num3 = (ushort)((input[inputOffset] << 8) + input[inputOffset + 1]);
        ushort num4 = (ushort)((input[inputOffset + 2] << 8) + input[inputOffset + 3]);
        for (int i = 0; i < 12; i++)
        {
            num4 ^= (ushort)(RoundFunction(key, num2, num3) ^ num2);
            num2 += num;
            num3 ^= (ushort)(RoundFunction(key, num2, num4) ^ num2);
            num2 += num;
        }
        // The halves are written back swapped, second half first, each in big-endian order. The
        // next operation's first half is therefore the last half updated.
        output[outputOffset] = (byte)(num4 >> 8);
        output[outputOffset + 1] = (byte)num4;
        output[outputOffset + 2] = (byte)(num3 >> 8);
        output[outputOffset + 3] = (byte)num3;
    }
}
