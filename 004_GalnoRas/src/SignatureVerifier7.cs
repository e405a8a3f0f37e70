/*
 * Verifies a source's text signatures by passing each text verify option to the verifier for its
 * implementation kind, then returns the source's own validity flag.
 */
using System.Collections.Generic;
using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Options;

internal sealed class SignatureVerifier7 : TypeCache<SignatureVerifier7>, IVerifier
{
    public bool Verify2(StyleSourceBinding options)
    {
        foreach (VerifyOptions item in options.GetSource().GetAllVerifyOptions())
        {
            // Options that are not TextVerifyOptions are skipped and keep whatever validity they
            // already had.
            var textItem = item as TextVerifyOptions;
            if (textItem == null)
            {
                continue;
            }
            // Each text option is marked invalid first, so an Image option, which no verifier
            // handles here, stays invalid after this pass.
            textItem.SetValid(false);
            var type = textItem.SignatureImplementation;
            switch (type)
            {
                case TextSignatureImplementation.Native:
                    TypeCache<TextStampVerifier>.GetOrCreate().Verify(options, textItem);
                    break;
                case TextSignatureImplementation.Annotation:
                    TypeCache<TextAnnotationVerifier>.GetOrCreate().Verify(options, textItem);
                    break;
                case TextSignatureImplementation.Sticker:
                    TypeCache<TextStickerVerifier>.GetOrCreate().Verify(options, textItem);
                    break;
                case TextSignatureImplementation.FormField:
                    TypeCache<FormFieldVerifier>.GetOrCreate().Verify(options, textItem);
                    break;
                case TextSignatureImplementation.Image:
                    break;
            }
        }
        // The result is read from the source and not gathered from the verifier calls above.
        return options.GetSource().IsValid();
    }

    public List<VerifyOptions> GetVerifyOptions(StyleSourceBinding options)
    {
        return options.GetSource().GetAllVerifyOptions();
    }

    public bool VerifyAt(StyleSourceBinding options, int pageNumber, object signaturePosition, VerifyOptions verifyOptions)
    {
        return false;
    }
}
