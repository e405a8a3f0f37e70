/*
 * Produces an EncodedKeyPair from a password, salt and spin count. It passes a key's
 * EncryptionInfo bytes through a cipher and pairs the output with an algorithm Binding. The
 * AsymmetricKey overloads convert the key with KeyConverter.ToEncryptionInfo and delegate. The
 * string-based path looks the cipher, key parameters, cipher parameters and algorithm id up in
 * AlgorithmRegistry by name. The path that takes a hash algorithm builds the cipher through
 * CipherFactory, creates key parameters with a RandomSource, and uses StyleKey028 for both the
 * cipher parameters and the Binding.
 */
using System;

internal sealed class ProtectorFactory
{
    private ProtectorFactory()
    {
    }

    public static EncodedKeyPair CreateProtector(ItemKey2 cipherAlgorithm, char[] password, byte[] saltValue, int spinValue, AsymmetricKey key)
    {
        return CreateProtector(cipherAlgorithm.DottedValue(), password, saltValue, spinValue, KeyConverter.ToEncryptionInfo(key));
    }

    public static EncodedKeyPair CreateProtector(string cipherAlgorithmStr, char[] password, byte[] saltValue, int spinValue, AsymmetricKey key)
    {
        return CreateProtector(cipherAlgorithmStr, password, saltValue, spinValue, KeyConverter.ToEncryptionInfo(key));
    }

    public static EncodedKeyPair CreateProtector(string cipherAlgorithmStr, char[] password, byte[] saltValue, int spinValue, EncryptionInfo data)
    {
        IBlockCodec cipher = AlgorithmRegistry.CreateCipher(cipherAlgorithmStr) as IBlockCodec;
        // The registry result is cast with as, so an unknown name and a cipher of another kind
        // both end here, with the name in the message.
        if (cipher == null)
            throw new Exception(StringTable.GetString(1246128516) + cipherAlgorithmStr);

        DocumentHandleBase keyParameters = AlgorithmRegistry.CreateKeyParameters(cipherAlgorithmStr, saltValue, spinValue);
        ICipherParameters2 cipherParameters = AlgorithmRegistry.CreateCipherParameters(cipherAlgorithmStr, password, keyParameters);

        // The same keyParameters instance feeds both the cipher parameters and the Binding. The
        // stored binding therefore carries the parameters built from this salt and spin count.
        cipher.Configure(true, cipherParameters);

        byte[] encoded = cipher.DecodeBytes(data.ToByteArray());

        Binding binding = new Binding(AlgorithmRegistry.GetAlgorithmId(cipherAlgorithmStr), keyParameters);
        BinaryValue value = BinaryValue.FromBytesTrusted(encoded);

        return new EncodedKeyPair(binding, (Asn1Factory) value);
    }

    public static EncodedKeyPair CreateProtector(ItemKey2 cipherAlgorithm, ItemKey2 hashAlgorithm, char[] password, byte[] saltValue, int spinValue, RandomSource random, AsymmetricKey key)
    {
        return CreateProtector(cipherAlgorithm, hashAlgorithm, password, saltValue, spinValue, random, KeyConverter.ToEncryptionInfo(key));
    }

    public static EncodedKeyPair CreateProtector(ItemKey2 cipherAlgorithm, ItemKey2 hashAlgorithm, char[] password, byte[] saltValue, int spinValue, RandomSource random, EncryptionInfo data)
    {
        IBlockCodec cipher = CipherFactory.CreateCipher(cipherAlgorithm);
        if (cipher == null)
            throw new Exception(StringTable.GetString(1246128516) + (cipherAlgorithm == null ? null : cipherAlgorithm.ToString()));

        DocumentHandleBase keyParameters = AlgorithmRegistry.CreateKeyParameters(cipherAlgorithm, hashAlgorithm, saltValue, spinValue, random);
        ICipherParameters2 cipherParameters = AlgorithmRegistry.CreateCipherParameters(StyleKeys.StyleKey028, password, keyParameters);

        cipher.Configure(true, cipherParameters);

        byte[] encoded = cipher.DecodeBytes(data.ToByteArray());

        Binding binding = new Binding(StyleKeys.StyleKey028, keyParameters);
        BinaryValue value = BinaryValue.FromBytesTrusted(encoded);

        return new EncodedKeyPair(binding, (Asn1Factory) value);
    }
}
