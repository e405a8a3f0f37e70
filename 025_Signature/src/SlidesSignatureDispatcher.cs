/*
 * Routes each text signature option of a slides signing request to the signer that handles its
 * implementation kind.
 */
using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Options;

#region SlidesSignatureDispatcher
/// <summary>
/// Dispatches slides text signatures to their signers.
/// </summary>
internal sealed class SlidesSignatureDispatcher : SingletonBase<SlidesSignatureDispatcher>, ISignHandler
{
    #region Slides

    public void ApplyTextSignatures(SigningContext data)
    {
        // Every text option must be a SlidesSignTextOptions, since the cast result is used without
        // a check. Implementation values other than the three listed cases are skipped and produce
        // no signature.
        foreach (SignOptions signature in data.GetSignatureOptions().GetTextOptions())
        {
            switch ((signature as SlidesSignTextOptions).SignatureImplementation)
            {
                // stamp text
                case SlidesTextSignatureImplementation.TextStamp:
                    SingletonBase<SlidesTextSigner>.Instance().ApplySignature(data, signature);
                    break;
                // text as image
                case SlidesTextSignatureImplementation.TextAsImage:
                    SingletonBase<SlidesSignatureSigner>.Instance().ApplySignature(data, signature);
                    break;
                // watermark
                case SlidesTextSignatureImplementation.Watermark:
                    SingletonBase<SlidesTextSigner2>.Instance().Sign(data, signature);
                    break;
            }
        }
    }

    #endregion
}
#endregion
