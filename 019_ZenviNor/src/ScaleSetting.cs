/// <summary>
/// Holds an optional scale that starts at 1 and writes it as an optional JSON property, passing 1
/// as the default alongside it.
/// </summary>
internal sealed class ScaleSetting : TextureTransformExtra
{
    private double? scale = new double?(1d);

    public ScaleSetting()
    {
    }

    internal override void WriteJson(ValueWriter5 writer)
    {
        base.WriteJson(writer);
        ZenviNor.FileFormats.GLB.IO.JsonSerializable.WriteOptional(writer, ResourceStrings2.GetString(-923345502), scale, new double?(1d));
    }

    public static float GetDefaultScale()
    {
        return 1f;
    }
}
