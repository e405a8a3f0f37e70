/*
 * Verifies a binding's source through its text verify options and returns the source's own
 * verified state. Each matching option goes to the shared TextSignatureVerifier from TypeCache,
 * while VerifyAt returns false for any input.
 */
using System.Collections.Generic;
using GalnoRas.Signature.Options;

internal sealed class TextSignatureVerifier5 : TypeCache<TextSignatureVerifier5>, IVerifier
{
    public bool Verify2(StyleSourceBinding binding)
    {
        foreach (VerifyOptions o in binding.GetSource().GetVerifyOptions())
        {
            if (o is TextVerifyOptions w)
            {
                // Each option is set to not valid before Verify runs, so a result left over from
                // an earlier run is cleared.
                w.SetValid(false);
                TypeCache<TextSignatureVerifier>.GetOrCreate().Verify(binding, w);
            }
        }
        return binding.GetSource().IsVerified();
    }

    public List<VerifyOptions> GetVerifyOptions(StyleSourceBinding binding)
    {
        return binding.GetSource().GetVerifyOptions();
    }

    public bool VerifyAt(StyleSourceBinding binding, int action, object data, VerifyOptions options)
    {
        return false;
    }
}
