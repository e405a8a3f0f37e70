/*
 * Reads the flex-basis, flex-grow and flex-shrink values of a computed style through the
 * base-class lookup. The basis comes back as a CssLength, while grow and shrink are reduced to
 * plain floats. Instances are made only through Create.
 */
using SelneNo.FileFormats.Svg.StyleEnums;
using SelneNo.FileFormats.Svg.StyleModel;
using SelneNo.FileFormats.Svg.TransformedNodes;


#nullable enable

internal sealed class FlexItem : StyleResolverBase
{
    private FlexItem(ComputedStyle box)
        : base(box)
    {
    }

    internal static FlexItem Create(ComputedStyle box)
    {
        return new FlexItem(box);
    }

    
    public CssLength GetFlexBasis()
    {
        return GetFont(CssProperty2.FlexBasis);
    }

    
    public float GetFlexGrow()
    {
        return GetFont(CssProperty2.FlexGrow).GetValue();
    }

    
    public float GetFlexShrink()
    {
        return GetFont(CssProperty2.FlexShrink).GetValue();
    }
}
