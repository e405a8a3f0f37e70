/// <summary>
/// Describes the image-orientation CSS property: its decoded name, its CssProperty kind, that an
/// empty value is accepted, and the shared catalog entry bvja as its root value.
/// </summary>
internal sealed class ImageOrientationProperty : OperatorMapper
{
    public override string GetName()
    {
        return StringDecoder.DecodeString(312675494);
    }
    public override CssProperty GetKind()
    {
        return CssProperty.ImageOrientation;
    }
    public override bool IsEmptyAllowed()
    {
        return true;
    }
    public override ValueBase CreateRoot()
    {
        return ValueCatalog.StandardProperties.bvja;
    }
}
