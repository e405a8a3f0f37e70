/*
 * Verifies a StyleSourceBinding with VerifyOptions, either as a whole or at an int position with
 * an extra object.
 */
using GalnoRas.Signature.Options;

internal interface ISignatureVerifier
{
    bool Verify(StyleSourceBinding p0, VerifyOptions p1);

    bool VerifyAt(StyleSourceBinding p0, int p1, object p2, VerifyOptions p3);
}
