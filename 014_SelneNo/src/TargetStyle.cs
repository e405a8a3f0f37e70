internal sealed partial class TargetStyle : StyleSourceBase
{
    internal static TargetStyle Create(StyleSource source)
    {
        return new TargetStyle(source);
    }

    /// <summary>
    /// Reads the TargetName value on each call and passes it to NamedResourceRef.Create.
    /// </summary>
    public NamedResourceRef GetTarget()
    {
        return NamedResourceRef.Create(GetValue(CssProperty.TargetName));
    }
}
