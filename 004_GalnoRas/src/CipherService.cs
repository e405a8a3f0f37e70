/*
 * Each call wraps an RSA block engine in a new CipherWrapper with its own algorithm object and
 * initializes it. Encrypt and Verify feed the whole data array in one BlockUpdate, while Derive
 * and DeriveKey return the initialized writer for the caller to feed.
 */
using System;
using System.Runtime.CompilerServices;
internal sealed class CipherService : IEncryptor {
    public byte[] Encrypt(RandomSource2 random, FlagHolder key, byte[] data) {
        // Writing mode pairs the key with the random source, while the checking path in Verify
        // passes the key alone.
        IBufferWriter3 output = this.CreateCipher(new DefaultCipherAlgorithm(), true, new RandomPair(key, random));
        output.BlockUpdate(data, 0, data.Length);
        return output.Buffer();
    }

    public bool Verify(byte[] signature, FlagHolder key, byte[] data) {
        IBufferWriter3 output = this.CreateCipher(new DefaultCipherAlgorithm(), false, key);
        output.BlockUpdate(data, 0, data.Length);
        return output.VerifySignature(signature);
    }

    public IBufferWriter3 Derive(RandomSource2 random, FlagHolder key) => this.CreateCipher(new DualCipherSuite(), true, new RandomPair(key, random));
    public IBufferWriter3 DeriveKey(FlagHolder key) => this.CreateCipher(new DualCipherSuite(), false, key);
    /// <summary>
    /// Accepts only RsaPublicKey instances whose flag is false.
    /// </summary>
    public bool IsValid(FlagHolder key) => key is RsaPublicKey && !key.GetFlag();
    protected IBufferWriter3 CreateCipher(IByteStream algorithm, bool forEncryption, ICipherParameters parameters) {
        IBufferWriter3 output = new CipherWrapper(new BlockCipherEngine(new RsaCipher()), algorithm);
        output.Init(forEncryption, parameters);
        return output;
    }
}
