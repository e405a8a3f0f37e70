/// <summary>
/// Resets each SlidesVerifyTextOptions in the holder to invalid, then passes it with the holder to
/// the SlidesTextSignatureVerifier singleton; other option types are skipped. The result is the
/// option collection's IsValid, read after all options are processed.
/// </summary>
internal sealed class SlidesTextVerifier : SingletonBase<SlidesTextVerifier>, IVerifier
{
    public SlidesTextVerifier()
    {
    }

    public bool VerifySlidesText(VerifyOptionsHolder sourceDocumentInfo)
    {
        System.Collections.Generic.IList<GalnoRas.Signature.Options.VerifyOptions> optList = sourceDocumentInfo.VerifyOptions().GetOptions();
        foreach (var opts in optList)
        {
            GalnoRas.Signature.Options.SlidesVerifyTextOptions slidesOpts = opts as GalnoRas.Signature.Options.SlidesVerifyTextOptions;
            if (slidesOpts != null)
            {
                slidesOpts.SetValid(false);
                SingletonBase<SlidesTextSignatureVerifier>.Instance().Verify(sourceDocumentInfo, slidesOpts);
            }
        }

        return sourceDocumentInfo.VerifyOptions().IsValid;
    }
}
