/*
 * Holds an algorithm identifier and a key size and builds a key-info object from them. A static
 * table maps identifiers from AesAlgorithms and KeyDefinitions2 to key sizes of 128, 192 or 256
 * bits.
 */
using System;
using System.Collections;

internal sealed class CipherKeyProvider
{
    private static readonly IDictionary keySizes;

    static CipherKeyProvider()
    {
        keySizes = StreamUtil.CreateDictionary();
        keySizes[AesAlgorithms.axch] = 128;
        keySizes[AesAlgorithms.axco] = 192;
        keySizes[AesAlgorithms.axcv] = 256;
        keySizes[KeyDefinitions2.PrimaryKey] = 128;
        keySizes[KeyDefinitions2.acsw] = 192;
        keySizes[KeyDefinitions2.TertiaryKey] = 256;
    }

    private readonly eek generator = new eek();

    private readonly ObjectIdentifier algorithm;

    private readonly int keySize;

    public CipherKeyProvider(ObjectIdentifier algorithm, int keySize)
    {
        this.algorithm = algorithm;
        this.keySize = keySize;
    }

    private static int GetKeySize(ObjectIdentifier algorithm)
    {
        if (CipherKeyProvider.keySizes.Contains(algorithm))
        {
            return (int)CipherKeyProvider.keySizes[algorithm];
        }
        // Identifiers missing from the table give -1 instead of an exception.
        return -1;
    }

    /// <summary>
    /// Uses the key size passed to the constructor rather than the table value, with a null third
    /// argument.
    /// </summary>
    public mo CreateKeyInfo() => new hkf(this.algorithm, this.keySize, null);
}
