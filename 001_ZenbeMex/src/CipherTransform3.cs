internal sealed partial class CipherTransform3 : IStreamBuffer2 {
    private readonly byte[] context;
    private bool forSigning;
    private SigningKey privateKey;
    private CipherBlock2 publicKey;
    private readonly CipherTransform3.CipherMemoryStream buffer = new CipherTransform3.CipherMemoryStream();
    public CipherTransform3(byte[] context) {
        if (context == null) {
            throw new System.ArgumentNullException(StringTable.Get(1246143949));
        }
        // Copied so later changes to the caller's array can't alter the context passed to Sign and
        // VerifySignature.
        this.context = (byte[])context.Clone();
    }
    [System.Runtime.CompilerServices.SpecialName]
    public string DisplayName() {
        return StringTable.Get(1246152230);
    }
    /// <summary>
    /// The cast picks the role: signing needs a SigningKey and verifying needs a CipherBlock2, and
    /// any other type throws InvalidCastException. The unused key is cleared and the buffer
    /// emptied, so data written before this call is discarded.
    /// </summary>
    public void Initialize(bool forSigning, ICipherParameters2 parameters) {
        this.forSigning = forSigning;
        if (forSigning) {
            privateKey = (SigningKey)parameters;
            publicKey = null;
        } else {
            privateKey = null;
            publicKey = (CipherBlock2)parameters;
        }
        Reset();
    }
    /// <summary>
    /// Writes only fill the buffer; nothing is signed or checked until ReadAll or Verify runs over
    /// everything buffered.
    /// </summary>
    public void Write(byte input) {
        buffer.WriteByte(input);
    }
    public void Write(byte[] input, int offset, int count) {
        buffer.Write(input, offset, count);
    }
    /// <summary>
    /// A fixed size from NativeCipher, regardless of how much data was written.
    /// </summary>
    public int GetLength() {
        return NativeCipher.SignatureSize;
    }
    /// <summary>
    /// Valid only after Initialize(true, ...) with a key; otherwise this throws.
    /// </summary>
    public byte[] ReadAll() {
        if (!forSigning || privateKey == null) {
            throw new System.InvalidOperationException(StringTable.Get(1246143930));
        }
        return buffer.Sign(privateKey, context);
    }
    public bool Verify(byte[] signature) {
        if (forSigning || publicKey == null) {
            throw new System.InvalidOperationException(StringTable.Get(1246143878));
        }
        return buffer.VerifySignature(publicKey, context, signature);
    }
    public void Reset() {
        buffer.ResetBuffer();
    }
    private sealed partial class CipherMemoryStream : System.IO.MemoryStream {
        public CipherMemoryStream() {
        }
    }
}
