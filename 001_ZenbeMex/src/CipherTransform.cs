/// <summary>
/// Collects bytes in an in-memory buffer and then passes them, with parameters resolved from the
/// key, to either an encryptor or a decryptor. Write picks the mode from its flag and must run
/// first: it sets the encryptor or decryptor, an optional random source and the resolved
/// parameters. It also passes the optional prefix to the buffer. WriteByte and WriteBytes then add
/// data. ToArray works only in encrypting mode and TryWriteBytes only in the other mode; each
/// throws InvalidOperationException when the wrong one, or neither, has been set.
/// </summary>
internal sealed class CipherTransform : IStreamBuffer {
    private sealed class BufferStream : System.IO.MemoryStream {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.Int32 state;

        public BufferStream() {
        }
    }

    private readonly CipherTransform.BufferStream buffer = new CipherTransform.BufferStream();

    private readonly CipherSource cipher;

    private readonly bool skipRandom;

    private SymmetricEncryptor encryptor;

    private SymmetricDecryptor decryptor;

    private RandomSource3 random;

    private TreeParameters treeParameters;

    public CipherTransform(CipherSource cipher,bool skipRandom) {
        if (cipher == null) {
            throw new System.ArgumentNullException(StringTable2.Lookup(-2077784869));
        }
        // A source whose eyue() already returns something is rejected, so construction accepts
        // only sources where that call yields null.
        if (cipher.eyue() != null) {
            throw new System.ArgumentException(StringTable2.Lookup(-2077784880), StringTable2.Lookup(-2077784853));
        }
        this.cipher = cipher;
        this.skipRandom = skipRandom;
    }

    public string ReadString() {
        return cipher.eyuc();
    }

    public void Write(bool forEncryption,ICipherParameters cipherParameters) {
        System.Byte[] prefix = null;
        if (cipherParameters is KeyPrefix keyPrefix) {
            // The prefix length must fit in one byte (0 to 255); for example, 256 throws
            // ArgumentOutOfRangeException before any state changes.
            if (keyPrefix.aehg() > 255) {
                throw new System.ArgumentOutOfRangeException(StringTable2.Lookup(-2077785677), StringTable2.Lookup(-2076846060));
            }
            prefix = keyPrefix.aehf();
            cipherParameters = keyPrefix.aehh();
        }
        if (forEncryption) {
            RandomSource3 source = null;
            // When the parameters are wrapped in CipherParameters2, the random source and the
            // inner parameters are taken out of the wrapper. Otherwise KeyFactory.fbkk receives
            // null.
            if (cipherParameters is CipherParameters2 withRandom) {
                source = withRandom.copp();
                cipherParameters = withRandom.copo();
            }
            // This cast throws InvalidCastException if what remains after unwrapping is not a
            // SymmetricEncryptor.
            encryptor = (SymmetricEncryptor)(cipherParameters);
            decryptor = null;
            // The skipRandom flag given to the constructor makes the random source stay null
            // whatever the parameters carry.
            random = skipRandom ? null : KeyFactory.fbkk(source);
            treeParameters = ResolveParameters(encryptor.bhfe());
        }
        else {
            encryptor = null;
            decryptor = (SymmetricDecryptor)(cipherParameters);
            random = null;
            treeParameters = ResolveParameters(decryptor.bhfe());
        }
        // Runs in both modes. When no KeyPrefix was supplied, an empty array is passed.
        buffer.amxb(prefix ?? System.Array.Empty<System.Byte>());
    }

    public void WriteByte(System.Byte value) {
        buffer.WriteByte(value);
    }

    public void WriteBytes(System.Byte[] data,System.Int32 offset,System.Int32 count) {
        buffer.Write(data, offset, count);
    }

    /// <summary>
    /// Reads the value resolved by the latest Write, so it means nothing before Write has run.
    /// </summary>
    public int GetLength() {
        return treeParameters.cbym;
    }

    public System.Byte[] ToArray() {
        if (encryptor == null) {
            throw new System.InvalidOperationException(StringTable2.Lookup(-2077786005));
        }
        return buffer.amxb(encryptor, treeParameters, random);
    }

    public bool TryWriteBytes(System.Byte[] data) {
        if (decryptor == null) {
            throw new System.InvalidOperationException(StringTable2.Lookup(-2077785930));
        }
        return buffer.amxb(decryptor, treeParameters, data);
    }

    public void Flush() {
        buffer.amxb();
    }

    private TreeParameters ResolveParameters(CipherSource source) {
        IconFormat format = source.eyuf();
        // The check is reference identity, not equality: the key's format object must be the very
        // instance the constructor's source returns.
        if (!object.ReferenceEquals(source.eyuf(), cipher.eyuf())) {
            throw new System.ArgumentException(StringTable2.Lookup(-2077769452), StringTable2.Lookup(-2077784864));
        }
        return format.GetDecoder();
    }
}
