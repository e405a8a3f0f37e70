/*
 * Wraps an ICryptoTransformer that is created on the first Encrypt call instead of in the
 * constructor. EnsureInitialized builds the holder under syncRoot: it uses
 * CreateFallbackTransform's result when primaryOnly is false and that call returns one, and
 * otherwise CreatePrimaryTransform's. Encrypt goes through the current holder. If a transform
 * marked as fallback throws, SwitchToPrimary replaces it with a primary transform and the call is
 * retried once. Block and IV sizes are fixed from the key in the constructor, whichever transform
 * is active.
 */
using System;
using System.Security.Cryptography;

internal sealed class LazyCipherTransform : ICryptoTransformer, IDisposable {
    /// <summary>
    /// Pairs a transform with whether it came from the fallback factory, so both change together in
    /// one reference assignment.
    /// </summary>
    private sealed class TransformHolder {
        public bool IsFallback;
        public ICryptoTransformer Transform;
        public TransformHolder() {
        }
    }

    private readonly BufferPair keys;
    private readonly bool encrypting;
    private readonly bool primaryOnly;
    private readonly int blockSize;
    private readonly int ivSize;
    private TransformHolder holder;
    private bool initialized;
    private readonly object syncRoot = new object();
    public LazyCipherTransform(bool isEncrypting, BufferPair keyPair, bool usePrimaryOnly = false) {
        encrypting = isEncrypting;
        keys = keyPair;
        primaryOnly = usePrimaryOnly;
        primaryOnly = true;
        int keyBits = keyPair.GetFirst().argp();
        // The two sizes swap with direction: for an argp() value of 2048, encrypting gives a block
        // size of 255 and an IV size of 256, and decrypting gives 256 and 255.
        blockSize = ComputeBlockSize(keyBits, isEncrypting);
        ivSize = ComputeIvSize(keyBits, isEncrypting);
    }
    public bool IsEncrypting() {
        return encrypting;
    }
    public int GetBlockSize() {
        return blockSize;
    }
    public int GetIvSize() {
        return ivSize;
    }
    private static int ComputeBlockSize(int keyBits, bool isEncrypting) {
        if (!isEncrypting) {
            return (keyBits + 7) / 8;
        }
        return (keyBits - 1) / 8;
    }
    private static int ComputeIvSize(int keyBits, bool isEncrypting) {
        if (!isEncrypting) {
            return (keyBits - 1) / 8;
        }
        return (keyBits + 7) / 8;
    }
    /// <summary>
    /// Only a failure of a fallback transform is caught; exceptions from a primary transform
    /// propagate unchanged. The retry reads holder again because SwitchToPrimary has replaced it.
    /// </summary>
    public int Encrypt(byte[] input, int inputOffset, int inputCount, byte[] output, int outputOffset, RandomNumberGenerator random) {
        EnsureInitialized();
        TransformHolder current = holder;
        try {
            return current.Transform.Encrypt(input, inputOffset, inputCount, output, outputOffset, random);
        } catch when (current.IsFallback) {
            SwitchToPrimary();
            current = holder;
            return current.Transform.Encrypt(input, inputOffset, inputCount, output, outputOffset, random);
        }
    }
    /// <summary>
    /// Because IsFallback is checked again under the lock, only the first of several callers that
    /// fail at once replaces the holder; later ones return and retry on the new primary. Exceptions
    /// from disposing the old transform are swallowed so they cannot stop the switch.
    /// </summary>
    private void SwitchToPrimary() {
        lock (syncRoot) {
            TransformHolder current = holder;
            if (!current.IsFallback) {
                return;
            }
            try {
                (current.Transform as IDisposable)?.Dispose();
            } catch {
            }
            ICryptoTransformer primary = CreatePrimaryTransform(encrypting, keys);
            if (primary == null) {
                throw new InvalidOperationException();
            }
            holder = new TransformHolder {
                IsFallback = false,
                Transform = primary
            };
        }
    }
    /// <summary>
    /// Double-checked: the unlocked test skips the lock once setup is done, and the test inside the
    /// lock keeps two first callers from both creating a transform. initialized is set only after
    /// holder has been assigned.
    /// </summary>
    private void EnsureInitialized() {
        if (!initialized) {
            lock (syncRoot) {
                if (!initialized) {
                    ICryptoTransformer transform;
                    if (!primaryOnly && (transform = CreateFallbackTransform(encrypting, keys)) != null) {
                        holder = new TransformHolder {
                            IsFallback = true,
                            Transform = transform
                        };
                    } else {
                        transform = CreatePrimaryTransform(encrypting, keys);
                        if (transform == null) {
                            throw new InvalidOperationException();
                        }
                        holder = new TransformHolder {
                            IsFallback = false,
                            Transform = transform
                        };
                    }
                    initialized = true;
                }
            }
        }
    }
    protected ICryptoTransformer CreatePrimaryTransform(bool isEncrypting, BufferPair keyPair) {
        return new dre(isEncrypting, keyPair);
    }
    protected ICryptoTransformer CreateFallbackTransform(bool isEncrypting, BufferPair keyPair) {
        return NativeBlockCipher.TryCreate(isEncrypting, keyPair);
    }
    /// <summary>
    /// Disposes the current transform only when it implements IDisposable, and clears holder only
    /// in that case.
    /// </summary>
    public void Dispose() {
        IDisposable transform = holder?.Transform as IDisposable;
        if (transform != null) {
            transform.Dispose();
            holder = null;
        }
    }
}
