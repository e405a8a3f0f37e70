/// <summary>
/// Runs data once through a cipher buffer that is built from the header or from defaults. With a
/// header, its bnge() must be 1, and its bngd() value, passed through BigEndianWriter.eorf,
/// configures a CipherEngine3. Without a header, a BlockEngine wrapped in BufferedCipher and
/// EncryptionContext is used. A ReaderException while collecting the output becomes an
/// ErrorCodeException with code 80.
/// </summary>
internal sealed class SignatureEngine : TransformBase2
{
    [System.Obsolete("Use constructor without 'publicKey' parameter instead")]
    public SignatureEngine(CipherSettings cipherSettings, CipherAlgorithm algorithm, CipherAlgorithm publicKey) : this(cipherSettings, algorithm)
    {
    }

    public SignatureEngine(CipherSettings cipherSettings, CipherAlgorithm algorithm) : base(cipherSettings, algorithm)
    {
    }

    public override byte[] Transform(BlockHeader header, byte[] data)
    {
        ByteWriter3 output = new ltn();
        IStreamBuffer2 buffer;
        if (header != null)
        {
            if (header.bnge() != 1)
            {
                throw new System.InvalidOperationException(StringTable.cgza(1246218482) + header.ToString());
            }
            buffer = new CipherEngine3(output, BigEndianWriter.eorf(header.bngd()));
        }
        else
        {
            buffer = new EncryptionContext(new BufferedCipher((IStreamEncoder2)new BlockEngine()), output);
        }
        // Initialize must come before Write; the parameters pair the base settings with
        // source.acbz().
        buffer.Initialize(true, (ICipherParameters2)new WrappedSource((ICipherParameters2)settings, source.acbz()));
        buffer.Write(data, 0, data.Length);
        try
        {
            // Only reading the result is guarded, so failures in Initialize or Write propagate
            // unchanged.
            return buffer.ReadAll();
        }
        catch (ReaderException ex)
        {
            throw new ErrorCodeException((short)80, (System.Exception)ex);
        }
    }
}
