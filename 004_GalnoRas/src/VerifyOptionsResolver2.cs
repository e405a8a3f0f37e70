/*
 * Returns the verify options list from the binding's source directly, with no filtering of its
 * own.
 */
using System.Collections.Generic;

using GalnoRas.Signature.Options;

internal sealed class VerifyOptionsResolver2 : HandlerBase2<VerifyOptionsResolver2>
{
    public override List<VerifyOptions> ResolveOptions(StyleSourceBinding loadOptions)
    {
        return loadOptions.GetSource().GetVerifyOptions();
    }
}
