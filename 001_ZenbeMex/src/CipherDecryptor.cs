/// <summary>
/// Splits an input block at the configured header length and passes the header, the rest of the
/// block and three stored key parts to the engine taken from the parameters' options. Only the
/// first keyBits / 8 bytes of the engine's output buffer are returned. The reported block size is
/// the header length plus the trailer length.
/// </summary>
internal sealed class CipherDecryptor : IBlockProcessor
{
    private readonly ScopedOptionsBase parameters;

    public CipherDecryptor(CipherParameters parameters)
    {
        this.parameters = parameters;
    }

    public byte[] Transform(byte[] data)
    {
        BlockInfo2 options = parameters.Options();
        CipherEngine engine = options.GetEngine();
        int keyBits = options.GetKeyBits();
        byte[] output = new byte[engine.GetOutputSize()];
        // The constructor accepts only CipherParameters, so this cast of the field cannot fail.
        CipherParameters cipherParameters = (CipherParameters)parameters;
        byte[] header = ByteUtil.Slice(data, 0, cipherParameters.Options().GetHeaderLength());
        byte[] body = ByteUtil.Slice(data, cipherParameters.Options().GetHeaderLength(), data.Length);
        byte[] first = cipherParameters.FirstPart;
        byte[] second = cipherParameters.SecondPart;
        byte[] third = cipherParameters.ThirdPart;
        engine.Process(output, first, second, third, header, body);
        // The key size is in bits, so 256 bits keeps the first 32 bytes; the buffer itself is
        // sized by GetOutputSize, not by this count.
        return ByteUtil.Slice(output, 0, keyBits / 8);
    }

    public int GetOutputBlockSize()
    {
        return parameters.Options().GetHeaderLength() + parameters.Options().GetTrailerLength();
    }
}
