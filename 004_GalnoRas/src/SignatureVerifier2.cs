/*
 * Verifies a style source binding by running page verification with the source's own option list
 * and then reporting the source's verified flag; the option lookup reads from the same source.
 */
using System.Collections.Generic;
using GalnoRas.Signature.Options;

internal sealed class SignatureVerifier2 : TypeCache<SignatureVerifier2>, IVerifier
{
    public bool Verify2(StyleSourceBinding dk)
    {
        var verifier = dk as ImageVerifier;
        verifier.VerifyPages(dk.GetSource().GetVerifyOptions());
        return dk.GetSource().IsVerified();
    }

    public List<VerifyOptions> GetVerifyOptions(StyleSourceBinding dk)
    {
        return dk.GetSource().GetVerifyOptions();
    }

    public bool VerifyAt(StyleSourceBinding dk, int signIndex, object signObj, VerifyOptions options)
    {
        return false;
    }
}
