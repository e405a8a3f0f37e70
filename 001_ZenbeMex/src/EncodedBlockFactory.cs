/// <summary>
/// Builds key material for a keyed cipher. It gets the cipher's algorithm codec, allocates a salt
/// of the codec's salt length and a key of keySize / 8 bytes (256 gives 32), passes both buffers
/// with the password and random source to the codec's DeriveKey, and returns them together.
/// </summary>
internal sealed class EncodedBlockFactory : IResolver3
{
    private readonly RandomSource3 random;

    public EncodedBlockFactory(RandomSource3 random)
    {
        this.random = random;
    }

    public IBufferSource Encrypt(CipherBase4 cipher)
    {
        IByteCodec codec = ((KeyedCipher)cipher).GetAlgorithm().GetCodec();
        return CreateBlock(cipher, codec.GetKeySize());
    }

    private IBufferSource CreateBlock(CipherBase4 cipher, int keySize)
    {
        KeyedCipher keyed = (KeyedCipher)cipher;
        IByteCodec codec = keyed.GetAlgorithm().GetCodec();
        byte[] salt = new byte[codec.GetSaltLength()];
        byte[] key = new byte[keySize / 8];
        codec.DeriveKey(salt, key, keyed.Password, random);
        return new KeyMaterial(key, salt);
    }
}
