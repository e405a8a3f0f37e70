/*
 * Holds two static lookup tables, filled once by the static constructor, that map algorithm
 * identifiers to names taken from the string pool. It also has three entry points that hand cipher
 * creation, key generation and parameter creation to other helpers. The methods share no state
 * with each other or with the tables.
 */
using System.Collections;

internal sealed class CipherFactory4
{
    private static readonly IDictionary keyAlgorithmNames;

    private static readonly IDictionary cipherAlgorithmNames;

    /// <summary>
    /// The three AesAlgorithms identifiers share one key-name entry and one cipher-name entry.
    /// ResourceKeys.ainn is added only to the cipher table.
    /// </summary>
    static CipherFactory4()
    {
        keyAlgorithmNames = StreamUtil.CreateDictionary();
        cipherAlgorithmNames = StreamUtil.CreateDictionary();
        keyAlgorithmNames.Add(ResourceKeys.ainm, StringPool.Lookup(-188291655));
        keyAlgorithmNames.Add(AesAlgorithms.axch, StringPool.Lookup(-188292032));
        keyAlgorithmNames.Add(AesAlgorithms.axco, StringPool.Lookup(-188292032));
        keyAlgorithmNames.Add(AesAlgorithms.RootChildNode16, StringPool.Lookup(-188292032));
        cipherAlgorithmNames.Add(ResourceKeys.ainm, StringPool.Lookup(-188297413));
        cipherAlgorithmNames.Add(AesAlgorithms.axch, StringPool.Lookup(-188297461));
        cipherAlgorithmNames.Add(AesAlgorithms.axco, StringPool.Lookup(-188297461));
        cipherAlgorithmNames.Add(AesAlgorithms.RootChildNode16, StringPool.Lookup(-188297461));
        cipherAlgorithmNames.Add(ResourceKeys.ainn, StringPool.Lookup(-188297442));
    }

    public static object CreateCipher(bool forEncryption, CipherParameters parameters, Algorithm algorithm)
    {
        return iqy.bssy(forEncryption, parameters, algorithm);
    }

    /// <summary>
    /// Only the key's length reaches the helper, converted from bytes to bits: a 16-byte key gives
    /// 16 * 8 = 128.
    /// </summary>
    public Algorithm CreateKey(ObjectIdentifier algorithmId, KeyBytes key, RandomSource3 random)
    {
        return HashOids.bidt(algorithmId, key.GetKey().Length * 8, random);
    }

    public BlockStreamBase2 CreateParameters(ObjectIdentifier algorithmId, RandomSource3 random)
    {
        return CipherResolver.ResolveCipher(algorithmId, random);
    }
}
