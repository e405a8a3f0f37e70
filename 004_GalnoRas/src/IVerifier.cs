/*
 * Verifies a StyleSourceBinding outright or at an index with an object and VerifyOptions, and
 * lists the VerifyOptions for a binding.
 */
using System.Collections.Generic;

internal interface IVerifier
{
    bool Verify2(StyleSourceBinding p0);

    System.Collections.Generic.List<GalnoRas.Signature.Options.VerifyOptions> GetVerifyOptions(StyleSourceBinding p0);

    bool VerifyAt(StyleSourceBinding p0, int p1, object p2, GalnoRas.Signature.Options.VerifyOptions p3);
}
