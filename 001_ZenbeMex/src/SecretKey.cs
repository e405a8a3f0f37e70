using System;
using System.IO;

/// <summary>
/// Represents a 32-byte secret key.
/// </summary>
internal sealed class SecretKey : CipherBase4
{
    /// <summary>
    /// Always exactly KeySize bytes; every constructor fills this array rather than keeping the
    /// caller's buffer.
    /// </summary>
    private readonly byte[] keyBytes = new byte[KeySize];

    /// <summary>
    /// Initializes a new instance of the <see cref="SecretKey"/> class from the random source.
    /// </summary>
    /// <param name="random">The random source.</param>
    public SecretKey(RandomSource3 random) : base(true)
    {
        KeyAgreement.GeneratePrivateKey(random, keyBytes);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="SecretKey"/> class.
    /// </summary>
    /// <param name="buffer">The buffer.</param>
    /// <exception cref="System.ArgumentException">Invalid buffer length</exception>
    public SecretKey(byte[] buffer) : this(CheckLength(buffer), 0)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="SecretKey"/> class.
    /// </summary>
    /// <param name="buffer">The buffer.</param>
    /// <param name="offset">The offset.</param>
    public SecretKey(byte[] buffer, int offset) : base(true)
    {
        // Copies 32 bytes from offset; the source must hold at least offset plus 32 bytes.
        Array.Copy(buffer, offset, keyBytes, 0, KeySize);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="SecretKey"/> class.
    /// </summary>
    /// <param name="stream">The stream.</param>
    /// <exception cref="System.IO.EndOfStreamException">The stream holds fewer bytes than the key size.</exception>
    public SecretKey(Stream stream) : base(true)
    {
        // A short stream leaves the key incomplete, so it is rejected rather than padded.
        if (KeySize != Guard.CheckBuffer(stream, keyBytes))
            throw new EndOfStreamException(StringTable2.Lookup(-2077780836));
    }

    public static readonly int KeySize = 32;
    public static readonly int BlockSize = 32;

    /// <summary>
    /// Copies bytes to the specified buffer at the specified position.
    /// </summary>
    /// <param name="buffer">The buffer.</param>
    /// <param name="offset">The offset.</param>
    public void CopyKeyTo(byte[] buffer, int offset)
    {
        Array.Copy(keyBytes, 0, buffer, offset, KeySize);
    }

    public byte[] ExportKey()
    {
        // A copy is returned so callers cannot change the stored key.
        return ByteArrayHelper.Copy(keyBytes);
    }

    public PublicKeyData ToKeyHandle()
    {
        byte[] publicKey = new byte[32];
        KeyAgreement.GeneratePublicKey(keyBytes, 0, publicKey, 0);
        return new PublicKeyData(publicKey, 0);
    }

    public void ValidateKey(PublicKeyData otherKey, byte[] bytes, int offset)
    {
        byte[] otherKeyBytes = new byte[32];
        otherKey.CopyTo(otherKeyBytes, 0);
        // The shared secret is written into bytes at offset; a failed agreement throws instead of
        // leaving a partial result.
        if (!KeyAgreement.CalculateAgreement(keyBytes, 0, otherKeyBytes, 0, bytes, offset))
            throw new InvalidOperationException(StringTable2.Lookup(-2077780826));
    }

    private static byte[] CheckLength(byte[] buffer)
    {
        // Only exactly 32 bytes are accepted; the offset overload performs no such check.
        if (buffer.Length != KeySize)
            throw new ArgumentException(StringTable2.Lookup(-2077760819) + KeySize, StringTable2.Lookup(-2077780800));

        return buffer;
    }
}
