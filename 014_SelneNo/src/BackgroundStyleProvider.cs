/*
 * Exposes background properties of a style. The color comes from the inherited color lookup.
 * Image, position and size each take the raw property value from GetValue and wrap it with the
 * matching type's Create factory. The static Create method builds an instance around a color
 * resolver.
 */
using System.Drawing;

internal sealed partial class BackgroundStyleProvider : StyleSourceBase
{
    internal static BackgroundStyleProvider Create(ColorResolverBase resolver)
    {
        return new BackgroundStyleProvider(resolver);
    }

    public Color GetBackgroundColor()
    {
        return this.GetColor(CssProperty.BackgroundColor); //BackgroundColor
    }

    public ItemReference GetBackgroundImage()
    {
        return ItemReference.Create(this.GetValue(CssProperty.BackgroundImage)); // BackgroundImage
    }

    public DualAnchorDescriptor GetBackgroundPosition()
    {
        return DualAnchorDescriptor.Create(this.GetValue(CssProperty.BackgroundPosition)); // BackgroundPosition
    }

    public SourcePair GetBackgroundSize()
    {
        return SourcePair.Create(this.GetValue(CssProperty.BackgroundSize)); // BackgroundSize
    }
}
