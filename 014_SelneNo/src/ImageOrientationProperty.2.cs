/// <summary>
/// Represents the image orientation style property.
/// </summary>
internal sealed class ImageOrientationProperty : AnglePropertyBase
{
    public ImageOrientationProperty()
    {
    }

    public override string GetName()
    {
        return StringTable.GetString(1522946273);
    }

    public override CssProperty2 GetBreakKind()
    {
        return CssProperty2.ImageOrientation;
    }

    /// <summary>
    /// Reported as inherited, unlike the border properties in this code; its default when no value
    /// is given is FromImage.
    /// </summary>
    public override bool IsInherited()
    {
        return true;
    }

    public override ValueCodeBase GetDefaultValue()
    {
        return CssValues.CssValueSet.FromImage;
    }
}
