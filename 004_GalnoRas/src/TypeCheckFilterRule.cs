/*
 * Accepts values only when they are DeltaStep instances, and returns a new DsaSigner each time the
 * algorithm is created.
 */
using System.Buffers;



using System.Drawing.Imaging;




using System.Runtime.Versioning;

using System.Security;













using DraneZo;

using DraneZo.Annotations;

using DraneZo.Operators;










internal sealed class TypeCheckFilterRule : CipherBase3
{
    public override bool IsValid(FlagHolder value)
    {
        return value is DeltaStep;
    }

    protected override SignerBase2 CreateAlgorithm()
    {
        return new DsaSigner();
    }
}
