/*
 * Builds a shading effect from the gradient type stored in the property dictionary. Axial and
 * radial types go to bmgf. Any other type throws NotImplementedException when the recovery mode is
 * the default value, and otherwise yields a NullPathRenderer.
 */
using SelneNo;

internal sealed partial class ShadingFactory
{
    public static EffectBase CreateShading(PropertyDictionary properties, DataRecoveryMode recoveryMode)
    {
        GradientType type = (GradientType)properties.GetInt(StringTable.GetString(1522694953));
        switch (type)
        {
            case GradientType.Axial:
            case GradientType.Radial:
                return bmgf(properties, type);
            case GradientType.FunctionBased:
            case GradientType.TenzorProductPatchMesh:
            default:
                if (recoveryMode == default(DataRecoveryMode))
                {
                    throw new System.NotImplementedException(string.Format(StringTable.GetString(1522694939), type));
                }
                return new NullPathRenderer();
        }
    }
}
