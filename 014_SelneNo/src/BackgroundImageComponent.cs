/// <summary>
/// Background-image property parser. Its kind is BackgroundImage and an empty value is rejected.
/// The default root value and the single entry in the shared name registry both map to the standard
/// None value. The static constructor fills that registry once, and GetLookup returns the same
/// instance to every caller.
/// </summary>
internal sealed class BackgroundImageComponent : GradientAngleParser
{
    private static Registry<ValueBase> names;

    static BackgroundImageComponent()
    {
        BackgroundImageComponent.names = new Registry<ValueBase>();
        BackgroundImageComponent.names.Add(StringDecoder.DecodeString(312695084), ValueCatalog.StandardProperties.None);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string GetName()
    {
        return StringDecoder.DecodeString(312701118);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override CssProperty GetKind()
    {
        return CssProperty.BackgroundImage;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsEmptyAllowed()
    {
        return false;
    }

    public override ValueBase CreateRoot() => ValueCatalog.StandardProperties.None;

    public override Registry<ValueBase> GetLookup()
    {
        return BackgroundImageComponent.names;
    }
}
