/// <summary>
/// Opens an encrypted entry from a three-part sequence. The second part goes to the base class, and
/// the first part's primary value fills the property bag. OpenEntry takes the third part's bytes
/// and initializes a codec from the entry's certificate for decryption with the given parameters.
/// It decrypts the bytes in one block, turns the result and the store name into a key, and opens
/// the reader with it. Render and crypto failures are both rethrown as MailMergeException with the
/// same message.
/// </summary>
internal sealed class DecryptingTransform : ObjectSourceBase
{
    private QuadrupleSequence source;

    internal DecryptingTransform(QuadrupleSequence sequence, IDocumentPart part)
        : base(sequence.GetSecondPart(), part)
    {
        this.source = sequence;
        this.properties = new PropertyBag2();
        CompositeSpec spec = sequence.GetFirstPart();
        properties.cqrb(spec.Primary().cqyw());
    }

    public override EmbeddedPackage OpenEntry(ICipherParameters parameters)
    {
        try
        {
            byte[] encrypted = source.GetThirdPart().cqyw();
            IStreamCodec2 codec = CryptoFactory.aucm(entry.GetCertificate().eock());
            codec.Init(false, parameters);
            KeyParameter key = ByteDecoder.dbyj(GetStoreName(), codec.ProcessBlock(encrypted, 0, encrypted.Length));
            return OpenReader(key);
        }
        catch (RenderException2 renderError)
        {
            throw new MailMergeException("exception decrypting data", renderError);
        }
        catch (CryptoException2 cryptoError)
        {
            throw new MailMergeException("exception decrypting data", cryptoError);
        }
    }
}
