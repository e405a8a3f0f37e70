/*
 * Returns the verify options list taken from the source bound in the given options.
 */
using System.Collections.Generic;
using GalnoRas.Signature.Options;

internal sealed class VerifyOptionsResolver : HandlerBase2<VerifyOptionsResolver>
{
    public override List<VerifyOptions> GetVerifyOptions(StyleSourceBinding options)
    {
        return options.GetSource().GetSignatureOptions();
    }
}
