using System;

/// <summary>
/// Works on 8-byte blocks with a 16-byte key. Initialize must run before ProcessBlock, and the
/// direction stays fixed until the next Initialize.
/// </summary>
internal sealed class XteaCipher : IStreamDecoder
{
    public XteaCipher()
    {
        mInitialized = false;
    }
    #region IStreamDecoder Members

    public string AlgorithmName()
    {
        return StringTable.cgza(1246161265);
    }

    public int Size()
    {
        return BlockLength;
    }

    public void Initialize(bool encrypt, ICipherParameters2 nameValueSource)
    {
        if (!(nameValueSource is KeyMaterial6))
        {
            throw new ArgumentException(StringTable.cgza(1246164093) + StringUtil.GetTypeName(nameValueSource));
        }

        mEncrypt = encrypt;
        mInitialized = true;

        // Initializes the internal state from the key material.
        KeyMaterial6 prop = (KeyMaterial6)nameValueSource;
        // Every entry of the key-word and round-key arrays is overwritten here, so a second
        // Initialize fully replaces the previous key.
        DeriveKeyMaterial(prop.eiav());
    }

    public int ProcessBlock(byte[] inBuffer, int inOffset, byte[] outBuffer, int outOffset)
    {
        if (!mInitialized)
            throw new InvalidOperationException(AlgorithmName() + StringTable.cgza(1246036669));

        ArgumentChecker.efme(inBuffer, inOffset, BlockLength, StringTable.cgza(1247082355));
        ArgumentChecker.efmf(outBuffer, outOffset, BlockLength, StringTable.cgza(1247080644));

        if (mEncrypt)
            return EncryptBlock(inBuffer, inOffset, outBuffer, outOffset);

        return DecryptBlock(inBuffer, inOffset, outBuffer, outOffset);
    }

    #endregion

    #region Private Methods

    // Initializes the key words and the round keys from the key bytes.
    private void DeriveKeyMaterial(byte[] data)
    {
        int i, j;
        for (i = j = 0; i < KeyMaterialLength / 4; i++)
        {
            mA[i] = ByteWordConverter.bxnk(data, j);
            j += 4;
        }

        // j adds Delta with wrapping int arithmetic. mM uses the sum before the add and mN the sum
        // after. (j >> 11) & 3 keeps only bits 11 and 12, so the arithmetic shift of a negative j
        // picks the same key word an unsigned shift would. Example: in round 0, j = 0 gives mM[0]
        // = mA[0].
        for (i = j = 0; i < Rounds; i++)
        {
            mM[i] = (uint)j + mA[j & 3];
            j += Delta;
            mN[i] = (uint)j + mA[(j >> 11) & 3];
        }
    }

    /// <summary> Encodes a 64-bit block.  data[] must be eight bytes long. </summary>
    private int EncryptBlock(byte[] data, int dataOffset, byte[] outBuffer, int outBufferOffset)
    {
        uint d1 = ByteWordConverter.bxnk(data, dataOffset);
        uint d2 = ByteWordConverter.bxnk(data, dataOffset + 4);

        for (int a = 0; a < Rounds; a++)
        {
            // uint shifts are logical and additions wrap modulo 2^32. DecryptBlock depends on
            // exactly this to subtract the same values back out.
            d1 += (((d2 << 4) ^ (d2 >> 5)) + d2) ^ mM[a];
            d2 += (((d1 << 4) ^ (d1 >> 5)) + d1) ^ mN[a];
        }

        ByteWordConverter.bxnj(d1, outBuffer, outBufferOffset);
        ByteWordConverter.bxnj(d2, outBuffer, outBufferOffset + 4);

        return BlockLength;
    }

    /// <summary> Decodes a 64-bit block.  data[] must be eight bytes long. </summary>
    private int DecryptBlock(byte[] data, int dataOffset, byte[] outBuffer, int outBufferOffset)
    {
        uint d1 = ByteWordConverter.bxnk(data, dataOffset);
        uint d2 = ByteWordConverter.bxnk(data, dataOffset + 4);

        // Rounds run in reverse, and d2 is undone before d1. This is the exact inverse of the
        // encryption order, and changing either order breaks decryption.
        for (int a = Rounds - 1; a >= 0; a--)
        {
            d2 -= (((d1 << 4) ^ (d1 >> 5)) + d1) ^ mN[a];
            d1 -= (((d2 << 4) ^ (d2 >> 5)) + d2) ^ mM[a];
        }

        ByteWordConverter.bxnj(d1, outBuffer, outBufferOffset);
        ByteWordConverter.bxnj(d2, outBuffer, outBufferOffset + 4);

        return BlockLength;
    }

    #endregion

    #region Private Constants

    /// <summary> Length of a block in bytes. </summary>
    private const int BlockLength = 8;

    /// <summary> Length of key material in bytes. </summary>
    private const int KeyMaterialLength = 16;

    /// <summary> Number of rounds. </summary>
    private const int Rounds = 32;

    /// <summary>
    /// Negative as an int. Because the sum in DeriveKeyMaterial is unchecked, only its 32-bit
    /// pattern reaches the uint round keys.
    /// </summary>
    private const int Delta = -1640531527;
    #endregion

    #region Private Fields

    private bool mInitialized;

    private bool mEncrypt;

    /// <summary> Key words. </summary>
    private readonly uint[] mA = new uint[KeyMaterialLength / 4];

    /// <summary> Round keys. </summary>
    private readonly uint[] mM = new uint[Rounds], mN = new uint[Rounds];
    #endregion
}
