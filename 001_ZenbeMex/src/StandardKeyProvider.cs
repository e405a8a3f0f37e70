/*
 * Derives key bytes by hashing the password and salt once, then rehashing the previous result for
 * the remaining iterations. Each GenerateDerivedParameters overload converts its bit sizes to
 * bytes, checks that they fit in one digest output, and builds key objects from the leading bytes.
 */
using System;

/// <summary>
/// Derives key material by hashing the password and salt repeatedly.
/// </summary>
internal sealed class StandardKeyProvider : BlockCipherBase
{
    private readonly ByteWriter3 digest;

    public StandardKeyProvider(ByteWriter3 digest)
    {
        this.digest = digest;
    }

    private byte[] GenerateDerivedKey()
    {
        // The output length is digest.Offset(), which the size checks also treat as the most bytes
        // that can be derived.
        byte[] result = new byte[digest.Offset()];

        digest.Write(Password, 0, Password.Length);
        digest.Write(Salt, 0, Salt.Length);
        digest.ReadBlock(result, 0);

        // The loop starts at 1 because the first hash above counts as one iteration. An
        // IterationCount of 1 or less gives a single hash.
        for (int i = 1; i < IterationCount; i++)
        {
            digest.Write(result, 0, result.Length);
            digest.ReadBlock(result, 0);
        }

        return result;
    }

    public override ICipherParameters2 GenerateDerivedParameters(string algorithm, int keySize)
    {
        // Bits become bytes by integer division, so 128 gives 16 and 100 gives 12.
        keySize /= 8;

        if (keySize > digest.Offset())
            throw new ArgumentException(StringTable.Get(1246160794) + keySize.ToString() + StringTable.Get(1246160766));

        byte[] derivedKey = GenerateDerivedKey();
        return KeyFactory.CreateKeyParameter(algorithm, derivedKey, 0, keySize);
    }

    public override ICipherParameters2 GenerateDerivedParameters(string algorithm, int keySize, int ivSize)
    {
        keySize /= 8;
        ivSize /= 8;

        // Key and IV bytes must share one digest output. With 128-bit key and IV sizes, 32 bytes
        // are needed, so a 20-byte digest throws.
        if (keySize + ivSize > digest.Offset())
            throw new ArgumentException(StringTable.Get(1246160794) + (keySize + ivSize).ToString() + StringTable.Get(1246160766));

        byte[] derivedKey = GenerateDerivedKey();
        // The key parameter takes the first keySize bytes. The whole derived array is also passed
        // on with both sizes.
        return new AesKey(KeyFactory.CreateKeyParameter(algorithm, derivedKey, 0, keySize), derivedKey, keySize, ivSize);
    }

    public override ICipherParameters2 GenerateDerivedParameters(int keySize)
    {
        keySize /= 8;

        if (keySize > digest.Offset())
            throw new ArgumentException(StringTable.Get(1246160794) + keySize.ToString() + StringTable.Get(1246160766));

        return new KeyMaterial6(GenerateDerivedKey(), 0, keySize);
    }
}
