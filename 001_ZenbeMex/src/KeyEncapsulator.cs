/*
 * Derives two keys from a payload's data and a fresh 48-byte random value through the payload's
 * CipherEngine2, and returns them in a disposable holder that wipes both arrays on Dispose.
 */
using System.Diagnostics;

internal sealed class KeyEncapsulator : CryptoProviderBase
{
    private RandomSource random;

    public KeyEncapsulator(RandomSource rand)
    {
        random = rand;
    }

    /// <summary>
    /// The parameters must be a BinaryPayload7, or the cast throws InvalidCastException. The four
    /// buffer lengths come from its layout options, and cvnn receives the buffers, the payload data
    /// and the random bytes.
    /// </summary>
    public IChunkReader WrapKey(AsymmetricKey generationParameters)
    {
        BinaryPayload7 payload = (BinaryPayload7)generationParameters;
        CipherEngine2 engine = payload.GetLayoutOptions().cxay();

        int keyLen = payload.GetLayoutOptions().cxat();
        int aesLen = payload.GetLayoutOptions().cxau();
        int macLen = payload.GetLayoutOptions().cxav();
        int sha256n3Len = payload.GetLayoutOptions().cxax();

        byte[] encryptionKey = new byte[keyLen];
        byte[] macKey = new byte[aesLen];
        byte[] sha256key = new byte[macLen];
        byte[] cnt = new byte[sha256n3Len];

        byte[] initVector = payload.GetData();
        byte[] pAes = new byte[48];
        this.random.NextBytes(pAes);
        engine.cvnn(macKey, sha256key, encryptionKey, initVector, pAes, cnt);

        // The second key is macKey, sha256key and cnt combined by ByteUtil.bxfu; encryptionKey is
        // passed through as is.
        byte[] hmacKey = ByteUtil.bxfu(new byte[][] { macKey, sha256key, cnt });
        EncapsulationResult result = new EncapsulationResult(encryptionKey, hmacKey);

        return result;
    }

    private sealed class EncapsulationResult : IChunkReader, System.IDisposable
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private volatile bool disposed;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] encryptionKey;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] hmacKey;

        public EncapsulationResult(byte[] encryptionKey, byte[] hmacKey)
        {
            this.encryptionKey = encryptionKey;
            this.hmacKey = hmacKey;
        }

        /// <summary>
        /// The disposed flag ensures that repeated calls wipe the arrays only once;
        /// SuppressFinalize still runs on every call.
        /// </summary>
        public void Dispose()
        {
            if (!disposed) {
                ByteUtil.bxfx(this.encryptionKey);
                ByteUtil.bxfx(this.hmacKey);
                disposed = true;
            }
            System.GC.SuppressFinalize(this);
        }
    }
}
