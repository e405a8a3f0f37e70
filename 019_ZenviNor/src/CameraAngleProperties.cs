/*
 * Holds inner and outer cone angles as extra properties of a GLB node, writes each to JSON
 * together with its default, and validates them against a fixed range and against each other.
 */
using ZenviNor.FileFormats.GLB;
using ZenviNor.FileFormats.GLB.IO;
using ZenviNor.FileFormats.GLB.Validation;

internal sealed partial class CameraAngleProperties : ExtraProperties
{
    /// <summary>
    /// Both angles start at the same defaults that WriteProperties passes alongside them.
    /// </summary>
    private double? innerConeAngle = 0d;
    private double? outerConeAngle = 0.7853981633974483;

    /// <summary>
    /// The node argument is not used, and the base receives null.
    /// </summary>
    internal CameraAngleProperties(Node node) : base(null)
    {
    }

    internal override void WriteProperties(ValueWriter5 writer)
    {
        base.WriteProperties(writer);
        JsonSerializable.SerializeProperty(writer, ResourceStrings2.GetString(-923344403), innerConeAngle, 0d);
        JsonSerializable.SerializeProperty(writer, ResourceStrings2.GetString(-923344392), outerConeAngle, 0.7853981633974483);
    }

    protected override void OnValidateContent(ValidationContext context)
    {
        // Each angle must be at its default or lie between 0 and 1.5707964, and the context
        // returned by one check is fed into the next.
        ValidationContext result = context.IsDefaultOrWithin<float>((ValueLocation)ResourceStrings2.GetString(-923344429), GetInnerConeAngle(), 0f, 1.5707964f);
        result = result.IsDefaultOrWithin<float>((ValueLocation)ResourceStrings2.GetString(-923344466), GetOuterConeAngle(), 0f, 1.5707964f);
        // The inner angle must be strictly below the outer one, which the defaults satisfy; the
        // base checks then run on the original context.
        result.IsLess<float>((ValueLocation)ResourceStrings2.GetString(-923344429), GetInnerConeAngle(), GetOuterConeAngle());
        base.OnValidateContent(context);
    }
}
