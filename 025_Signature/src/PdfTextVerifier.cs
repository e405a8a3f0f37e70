/*
 * Verifies text signatures in a PDF by sending each text option to a verifier for its
 * implementation kind. Each PDFVerifyTextOptions is first marked invalid. It is then passed to the
 * shared instance that handles stamps, annotations, stickers or form fields. The method returns
 * the holder's combined IsValid rather than any single option's result.
 */
using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Options;

/// <summary>
/// Represents PDF text verification processing subhandler
/// </summary>
internal sealed class PdfTextVerifier : SingletonBase<PdfTextVerifier>, IVerifier

{
    public PdfTextVerifier()
    {
    }

    /// <summary>Verified signatures of PDF document by text</summary>
    public bool Verify(VerifyOptionsHolder verificationResult)
    {
        foreach (var option in verificationResult.VerifyOptions().GetTextOptions())
        {
            PDFVerifyTextOptions verifyOptions = option as PDFVerifyTextOptions;
            if (verifyOptions != null)
            {
                // Resetting first means an option stays invalid unless the chosen verifier sets
                // it.
                verifyOptions.SetValid(false);
                // An implementation value without a case here is never verified and stays false.
                switch (verifyOptions.SignatureImplementation)
                {
                    case PdfTextSignatureImplementation.Stamp:
                    {
                        SingletonBase<PdfTextVerifier2>.Instance().Verify(verificationResult, verifyOptions);
                        break;
                    }

                    case PdfTextSignatureImplementation.Annotation:
                    {
                        SingletonBase<AnnotationTextVerifier>.Instance().Verify(verificationResult, verifyOptions);
                        break;
                    }

                    case PdfTextSignatureImplementation.Sticker:
                    {
                        SingletonBase<StickerTextVerifier>.Instance().Verify(verificationResult, verifyOptions);
                        break;
                    }

                    case PdfTextSignatureImplementation.TextToFormField:
                    {
                        SingletonBase<TextFieldVerifier>.Instance().VerifyTextFields(verificationResult, verifyOptions);
                        break;
                    }
                }
            }
        }

        return verificationResult.VerifyOptions().IsValid;
    }
}
