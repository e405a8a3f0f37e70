/*
 * Picks one of three forms from a ScaleSource: identity, a constant factor, or a LookupCurve over
 * the source table. With invert set, a constant becomes its reciprocal (4 becomes 0.25, and 0
 * gives float infinity), while a curve receives the flag itself.
 */
using System.Runtime.CompilerServices;
internal sealed partial class ScalarValue : IScalarTransform
{
    private LookupCurve curve;
    private float factor;
    private ScalarValue.ScalarKind kind;
    public ScalarValue(ScaleSource source, bool invert)
    {
        if (source.IsIdentity())
        {
            kind = ScalarValue.ScalarKind.Identity;
            return;
        }
        if (source.IsConstant())
        {
            factor = source.GetConstant();
            if (invert)
            {
                factor = 1f / factor;
            }
            kind = ScalarValue.ScalarKind.Constant;
            return;
        }
        curve = new LookupCurve(source.GetTable(), invert);
        kind = ScalarValue.ScalarKind.Curve;
    }
}
