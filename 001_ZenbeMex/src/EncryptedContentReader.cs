/// <summary>
/// Opens entries whose key is unwrapped with the supplied credentials.
/// </summary>
internal sealed class EncryptedContentReader : ObjectSourceBase
{
    #region Object Members

    /// <summary>
    /// Composite whose secondary part is passed to the base and also parsed for the key arguments,
    /// and whose options part supplies the encrypted key bytes.
    /// </summary>
    private readonly CompositeValue2 value;

    #endregion

    #region Constructor

    internal EncryptedContentReader(CompositeValue2 value, IDocumentPart owner) : base(value.GetSecondary(), owner)
    {
        this.value = value;
        this.properties = new PropertyBag2();
    }

    #endregion

    #region Public Methods

    public CertificateChain GetParameters()
    {
        return this.value.GetPrimary();
    }

    public override EmbeddedPackage OpenEntry(ICipherParameters parameters)
    {
        try
        {
            // The first argument names the key algorithm and the second carries the salt, so the
            // list needs at least two entries.
            var arguments = (ArgumentList)CertificateChain.Wrap(this.value.GetSecondary()).GetIntermediate();
            var data = this.value.GetOptions().cqyw();
            var keyName = ResourceKey2.eocj(arguments[0]).eock();
            var codec = CryptoFactory.aucm(CipherSettings.GetKeyName(keyName));
            var salt = ByteSource2.cqyu(arguments[1]);
            // Builds key parameters from the caller's credentials for the named algorithm, then
            // attaches the salt before the codec is set up to decrypt (false).
            ICipherParameters keyParameters = ((CryptoKeyBase)parameters).CreateKeyLog(keyName);
            keyParameters = new ByteWrapper2(keyParameters, salt.cqyw());
            codec.Init(false, keyParameters);
            // The decrypted block becomes the content key for this store, and that key opens the
            // entry.
            var key = ByteDecoder.dbyj(GetStoreName(), codec.ProcessBlock(data, 0, data.Length));
            return OpenReader(key);
        }
        catch (RenderException2 exception)
        {
            // Both failure kinds surface as MailMergeException with the original as inner
            // exception, so callers handle one type.
            throw new MailMergeException(StringTable2.Lookup(-2077970652), exception);
        }
        catch (CryptoException2 exception)
        {
            throw new MailMergeException(StringTable2.Lookup(-2077970618), exception);
        }
    }

    #endregion
}
