/*
 * Encrypts an entry by sizing an encrypted and a decrypted buffer from the entry's key deriver,
 * letting the deriver fill them with the entry key and the random source, and wrapping both
 * buffers in a payload.
 */
using System;
using System.Diagnostics;

internal sealed partial class EncryptionProvider : IResolver3
{
    private RandomSource3 randomSource;

    public EncryptionProvider(RandomSource3 randomSource)
    {
        this.randomSource = randomSource;
    }

    public IBufferSource Encrypt(CipherBase4 cipher)
    {
        // Any cipher that is not an EncryptedEntry makes this cast throw InvalidCastException.
        EncryptedEntry entry = (EncryptedEntry)cipher;
        KeyDeriver3 deriver = entry.GetHeader().GetKeyDeriver();
        byte[] encrypted = new byte[deriver.GetEncryptedSize()];
        byte[] original = new byte[deriver.GetDecryptedSize()];

        // The deriver takes the encrypted buffer first, while the payload constructor below takes
        // the original buffer first.
        deriver.Process(encrypted, original, entry.Key, randomSource);
        return new PayloadContainer.Payload(original, encrypted);
    }

    public sealed partial class EncryptedPayload : IBufferSource, IDisposable
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private volatile bool disposed;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] data;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] encryptedData;

        public EncryptedPayload(byte[] data, byte[] encryptedData)
        {
            this.data = data;
            this.encryptedData = encryptedData;
        }

        /// <summary>
        /// Releases all unused handles.
        /// </summary>
        public void Dispose()
        {
            ReleaseResources(true);
            // Finalization is suppressed because the resources have already been released by this
            // call.
            GC.SuppressFinalize(this);
        }
    }
}
