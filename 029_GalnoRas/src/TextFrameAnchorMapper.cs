/*
 * Translates a text frame's anchoring type into flex declarations: the box is always given display
 * flex (Value15), and an alignment is then chosen per anchor type.
 */
using Aspose.Slides;
using GalnoRas.HtmlCss.Css.DataTypes.FlexPositions;

internal static class TextFrameAnchorMapper
{
    private static void ApplyAnchoring(DeclarationCollection declarations, ITextFrameFormatEffectiveData textFrameFormat)
    {
        declarations.AddOrReplace(DisplayValue.Value15);
        // Center, Bottom and Top map to Center, FlexEnd and FlexStart with no overflow position,
        // and Justified maps to FlexAlignment.Alternate. Any other anchoring type adds only the
        // display declaration.
        switch (textFrameFormat.AnchoringType)
        {
            case TextAnchorType.Center:
                declarations.AddOrReplace(new FlaggedValue<FlexAlignment>(FlexAlignment.FromOverflowSelf(OverflowPosition.None, SelfPosition.Center), false));
                break;
            case TextAnchorType.Bottom:
                declarations.AddOrReplace(new FlaggedValue<FlexAlignment>(FlexAlignment.FromOverflowSelf(OverflowPosition.None, SelfPosition.FlexEnd), false));
                break;
            case TextAnchorType.Top:
                declarations.AddOrReplace(new FlaggedValue<FlexAlignment>(FlexAlignment.FromOverflowSelf(OverflowPosition.None, SelfPosition.FlexStart), false));
                break;
            case TextAnchorType.Justified:
                declarations.AddOrReplace(new FlaggedValue<FlexAlignment>(FlexAlignment.Alternate, false));
                break;
        }
    }
}
