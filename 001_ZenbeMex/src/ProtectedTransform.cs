using System;

internal sealed class ProtectedTransform : TransformBase2
{
    private readonly int algorithmId;

    public ProtectedTransform(CipherSettings settings, CipherAlgorithm algorithm, int id)
        : base(settings, algorithm)
    {
        // Unsupported ids fail here, so Transform can size the key from the id without checking
        // again.
        if (!FormatHelper2.IsSupported(id))
            throw new ArgumentException(StringTable.GetString(1246218410));

        algorithmId = id;
    }

    public override byte[] Transform(BlockHeader header, byte[] data)
    {
        // A null or mismatched header fails before any key is derived. A null header adds nothing
        // to the message.
        if (header == null || FormatHelper2.GetAlgorithmId(header) != algorithmId)
        {
            string message = StringTable.GetString(1246218482);
            string headerText = header == null ? null : header.ToString();
            throw new InvalidOperationException(message + headerText);
        }

        int keySize = FormatHelper2.GetKeySize(algorithmId);
        ByteWriter3 key = source.DeriveKey(keySize);
        CryptoStreamWriter writer = CryptoStreamWriter.Create(new BlockEngine(), key);
        writer.Init(true, new WrappedSource((ICipherParameters2)settings, source.GetNonce()));
        writer.ProcessBytes(data, 0, data.Length);
        // Only failures from Finish become error code 80. Errors from ProcessBytes propagate
        // unchanged.
        try
        {
            return writer.Finish();
        }
        catch (ReaderException ex)
        {
            throw new ErrorCodeException(80, ex);
        }
    }
}
