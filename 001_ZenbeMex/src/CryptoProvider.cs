/*
 * Wraps an asymmetric key into a disposable reader. WrapKey casts the key to a payload and lets
 * that payload's cipher engine fill a key buffer and an output buffer, using the random source
 * passed to the constructor. It then hands both buffers to a private holder that wipes them on
 * Dispose.
 */
using System;
using System.Diagnostics;

internal sealed class CryptoProvider : CryptoProviderBase
{
    private readonly RandomSource mRandom;

    public CryptoProvider(RandomSource random)
    {
        mRandom = random;
    }

    public IChunkReader WrapKey(AsymmetricKey key)
    {
        // The cast through object means a key that is not a BinaryPayload5 fails here with an
        // InvalidCastException.
        BinaryPayload5 payload = (BinaryPayload5)(object)key;
        BlockInfo2 info = payload.Options();
        CipherEngine engine = info.fbzb();
        byte[] keyBytes = new byte[info.fbyt()];
        byte[] buffer = new byte[info.fbys() + info.fbyt()];
        byte[] data = payload.data;
        engine.aqkx(buffer, keyBytes, data, mRandom);
        // The length argument is fbza()/8, so fbza() is read as a bit count; for example, 256
        // gives a length of 32 over keyBytes from offset 0.
        return new DisposableKeyPair(ByteUtil.bxfw(keyBytes, 0, info.fbza() / 8), buffer);
    }

    private sealed class DisposableKeyPair : IChunkReader, IDisposable
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private volatile bool mDisposed;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] mKey;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] mData;

        public DisposableKeyPair(byte[] key, byte[] data)
        {
            mKey = key;
            mData = data;
        }

        /// <summary>
        /// Release all resources and reset key.
        /// </summary>
        public void Dispose()
        {
            // The volatile flag makes a second Dispose call skip the wipe, while
            // GC.SuppressFinalize still runs on every call.
            if (!mDisposed)
            {
                ByteUtil.bxfx(mKey);
                ByteUtil.bxfx(mData);
                mDisposed = true;
            }

            GC.SuppressFinalize(this);
        }
    }
}
