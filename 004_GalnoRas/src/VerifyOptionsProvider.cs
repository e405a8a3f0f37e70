/*
 * Verifier that treats the binding as an image verifier and runs page verification with the
 * source's options. It then reports the source's own validity as the result.
 */
using System.Collections.Generic;
using GalnoRas.Signature.Options;

internal sealed class VerifyOptionsProvider : TypeCache<VerifyOptionsProvider>, IVerifier
{
    public bool Verify2(StyleSourceBinding binding)
    {
        ImageVerifier verifier = binding as ImageVerifier;
        verifier.VerifyPages(binding.GetSource().GetVerifyOptions());
        return binding.GetSource().IsValid();
    }

    public List<VerifyOptions> GetVerifyOptions(StyleSourceBinding binding)
    {
        return binding.GetSource().GetVerifyOptions();
    }

    public bool VerifyAt(StyleSourceBinding binding, int pageNumber, object target, VerifyOptions options)
    {
        return false;
    }
}
