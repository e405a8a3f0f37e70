/// <summary>
/// Encrypts encoded key material and wraps the result, with its algorithm identifier and the
/// signer, in a SignedEnvelope. SetSigner, SetCertificate and SetKeyName must supply their values
/// before Produce is called, because Produce reads all three. Produce resolves an algorithm from
/// keyName and creates a cipher for it. It uses an 8-byte IV when the algorithm name starts,
/// ignoring case, with a fixed StringTable prefix, and a 16-byte IV otherwise. It fills the IV from
/// random, keys the cipher with the certificate and IV, and stores keyName plus the IV as the
/// algorithm parameters.
/// </summary>
internal sealed class EncryptionHandler : IResultProducer
{
    private Binding signer;

    private KeyMaterial6 certificate;

    private string keyName;

    internal EncryptionHandler()
    {
    }

    internal void SetSigner(Binding value)
    {
        signer = value;
    }

    internal void SetCertificate(KeyMaterial6 value)
    {
        certificate = value;
    }

    internal void SetKeyName(string value)
    {
        keyName = value;
    }

    public EnvelopeResult Produce(KeyMaterial6 material, RandomSource random)
    {
        byte[] content = material.GetEncoded();
        string algorithm = PartResolver.ResolveAlgorithm(keyName);
        ITextCodec cipher = CipherFactory.Create(algorithm);
        var iv = new byte[StringUtil.StartsWithIgnoreCase(algorithm, StringTable.GetString(1247471039)) ? 8 : 16];
        random.NextBytes(iv);
        AesKey key = new AesKey(certificate, iv);
        cipher.Configure(true, new WrappedSource(key, random));
        Asn1Factory encrypted = new BinaryValue(cipher.Encode(content, 0, content.Length));
        ItemList2 algorithmParameters = new ItemList2(new ItemKey2(keyName), new BinaryValue(iv));
        Binding algorithmId = new Binding(StyleKeys.StyleKey080, algorithmParameters);
        return new EnvelopeResult(new SignedEnvelope(signer, algorithmId, encrypted));
    }
}
