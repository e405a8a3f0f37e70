internal sealed partial class CipherBlock : AsymmetricKey
{
    private lun cachedPublicKey;

    /// <summary>
    /// Raw key bytes, always exactly BlockSize long; every constructor fills all of it.
    /// </summary>
    private readonly byte[] keyData = new byte[BlockSize];

    /// <summary>
    /// Fills keyData by passing the random source and the buffer to ps.yrt.
    /// </summary>
    public CipherBlock(RandomSource random)
        : base(true)
    {
        ps.yrt(random, keyData);
    }

    /// <summary>
    /// Rejects a buffer whose length is not exactly BlockSize before copying from offset 0; the
    /// offset overload below does no such check and only needs BlockSize bytes from offset.
    /// </summary>
    public CipherBlock(byte[] buffer)
        : this(ValidateLength(buffer), 0)
    {
    }

    public CipherBlock(byte[] buffer, int offset)
        : base(true)
    {
        System.Array.Copy(buffer, offset, keyData, 0, BlockSize);
    }

    /// <summary>
    /// Reads exactly BlockSize bytes; a stream that ends sooner raises EndOfStreamException instead
    /// of leaving a partly filled key.
    /// </summary>
    public CipherBlock(System.IO.Stream stream)
        : base(true)
    {
        if (BlockSize != StreamUtilities.ReadFull(stream, keyData))
        {
            throw new System.IO.EndOfStreamException(StringTable.cgza(1246148678));
        }
    }

    public static readonly int BlockSize = ps.yrc;
    public static readonly int KeyLength = ps.yrd;

    public void CopyKeyTo(byte[] buffer, int offset)
    {
        System.Array.Copy(keyData, 0, buffer, offset, BlockSize);
    }

    /// <summary>
    /// Returns what ByteUtil.bxfv gives for the key bytes rather than handing out keyData itself.
    /// </summary>
    public byte[] ToByteArray()
    {
        return ByteUtil.bxfv(keyData);
    }

    /// <summary>
    /// Serializes the key returned by byra into a ps.yrb-byte buffer, then checks the inputs for
    /// the chosen purpose before calling the matching ps.yrt overload with the key bytes, those
    /// serialized bytes, the message and the output position. Plain forbids a context; WithContext
    /// and Prehash require one of at most 255 bytes, and Prehash also requires messageLength to
    /// equal ps.yra and does not pass the length on.
    /// </summary>
    public void Transform(ps.pt purpose, byte[] context, byte[] message, int messageOffset, int messageLength, byte[] output, int outputOffset)
    {
        lun publicKey = this.byra();
        byte[] publicKeyBytes = new byte[ps.yrb];
        publicKey.crka(publicKeyBytes, 0);
        switch (purpose)
        {
            case ps.pt.Plain:
                {
                    if (context != null)
                    {
                        throw new System.ArgumentOutOfRangeException(StringTable.cgza(1246148623));
                    }
                    ps.yrt(keyData, 0, publicKeyBytes, 0, message, messageOffset, messageLength, output, outputOffset);
                    break;
                }

            case ps.pt.WithContext:
                {
                    if (context == null)
                    {
                        throw new System.ArgumentNullException(StringTable.cgza(1246148612));
                    }
                    if (context.Length > 255)
                    {
                        throw new System.ArgumentOutOfRangeException(StringTable.cgza(1246150641));
                    }
                    ps.yrt(keyData, 0, publicKeyBytes, 0, context, message, messageOffset, messageLength, output, outputOffset);
                    break;
                }

            case ps.pt.Prehash:
                {
                    if (context == null)
                    {
                        throw new System.ArgumentNullException(StringTable.cgza(1246150638));
                    }
                    if (context.Length > 255)
                    {
                        throw new System.ArgumentOutOfRangeException(StringTable.cgza(1246150619));
                    }
                    if (ps.yra != messageLength)
                    {
                        throw new System.ArgumentOutOfRangeException(StringTable.cgza(1246150608));
                    }
                    ps.yrt(keyData, 0, publicKeyBytes, 0, context, message, messageOffset, output, outputOffset);
                    break;
                }

            default:
                {
                    // Any other value, including an undefined integer cast to the enum, is
                    // rejected.
                    throw new System.ArgumentOutOfRangeException(StringTable.cgza(1246150605));
                }
        }
    }

    private static lun CreatePublicKey(byte[] buffer)
    {
        return new lun(ps.yrt(buffer, 0));
    }

    /// <summary>
    /// Runs as an argument to the chained constructor, so a wrong-length buffer fails before
    /// anything is copied.
    /// </summary>
    private static byte[] ValidateLength(byte[] buffer)
    {
        if (buffer.Length != BlockSize)
        {
            throw new System.ArgumentException(StringTable.cgza(1246150586) + BlockSize, StringTable.cgza(1246150562));
        }
        return buffer;
    }
}
