/// <summary>
/// Derives key material for a cipher that must be a KeyContext. It sizes four buffers from the
/// cipher's parameters and fills a fresh 48-byte random salt. The parameters' derivation then
/// writes the key and three further parts from the secret and salt. The three parts are
/// concatenated in first, second, third order to form the key id, and both arrays go into a
/// DerivedKey that owns them. The first Dispose zeroes both arrays through ByteArrayHelper.Clear,
/// and the flag makes later calls skip the clearing.
/// </summary>
internal sealed class KeyDeriver : IResolver3
{
    private RandomSource3 random;
    public KeyDeriver(RandomSource3 random)
    {
        this.random = random;
    }

    public IBufferSource Encrypt(CipherBase4 cipher)
    {
        KeyContext context = (KeyContext)(object)cipher;
        byte[] key, firstPart, secondPart, thirdPart, salt;
        KeyDerivation2 derivation = context.GetParameters().CreateDerivation();
        key = new byte[context.GetParameters().GetKeyLength()];
        firstPart = new byte[context.GetParameters().GetFirstPartLength()];
        secondPart = new byte[context.GetParameters().GetSecondPartLength()];
        thirdPart = new byte[context.GetParameters().GetThirdPartLength()];
        byte[] secret = context.GetSecret();
        salt = new byte[48];
        random.NextBytes(salt);
        derivation.Derive(firstPart, secondPart, key, secret, salt, thirdPart);
        byte[] keyId = ByteArrayHelper.Concat(new byte[][] {  firstPart,  secondPart,  thirdPart  });
        return new DerivedKey(key, keyId);
    }
    private sealed class DerivedKey : IBufferSource, System.IDisposable
    {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private volatile bool disposed;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private byte[] key;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private byte[] keyId;
        public DerivedKey(byte[] key, byte[] keyId)
        {
            this.key = key;
            this.keyId = keyId;
        }

        public void Dispose()
        {
            if (!disposed)
            {
                ByteArrayHelper.Clear(key);
                ByteArrayHelper.Clear(keyId);
                disposed = true;
            }

            System.GC.SuppressFinalize((object)this);
        }
    }
}
