using System.Collections.Generic;
using GalnoRas.Signature.Options;

internal sealed class ImageSignatureHandler4 : TypeCache<ImageSignatureHandler4>, IVerifier
{
    public bool VerifyAt(StyleSourceBinding binding, int index, object obj, VerifyOptions verifyOptions)
    {
        // Applies only to an ImageVerifier over an SelneNo image, and only on even page
        // numbers or when obj is null.
        return binding is ImageVerifier && binding.GetDocument().GetInnerDocument() is SelneNo.Image && (verifyOptions.PageNumber % 2 == 0 || obj == null);
    }

    public bool Verify2(StyleSourceBinding binding)
    {
        return SignatureVerifier6.VerifyAll<ImageVerifyOptions>(this, binding);
    }

    public List<VerifyOptions> GetVerifyOptions(StyleSourceBinding binding)
    {
        return binding.GetSource().GetVerifyOptions();
    }
}
