/*
 * Turns a slide text frame's anchoring into CSS on a declaration block. The layout-break display
 * value is always set, and a vertical align-self is set only for the four handled anchor types.
 */
using System.Diagnostics.CodeAnalysis;
using Aspose.Slides;
using System.Drawing.Drawing2D;
using GalnoRas.Viewer.HtmlCss.Css.DataTypes.FlexPositions;

internal static class TextAnchorMapper
{
    static void AddTextAnchoringType(DeclarationBlock container, ITextFrameFormatEffectiveData tff)
    {
        // This is set before the switch, so even unhandled anchor types get the display value.
        container.SetDeclaration(DisplayType.LayoutBreak);

        TextAnchorType textAnchorType = tff.AnchoringType;
        // Top, Bottom and Center map to flex-start, flex-end and center with unsafe overflow, so
        // overflowing text is not shifted back into view.
        switch (textAnchorType)
        {
            case TextAnchorType.Top:
                container.SetDeclaration(new CssPropertyValue<AlignSelf>(AlignSelf.FromOverflowAndSelf(OverflowPosition.Unsafe, SelfPosition.FlexStart), false)); break;
            case TextAnchorType.Bottom:
                container.SetDeclaration(new CssPropertyValue<AlignSelf>(AlignSelf.FromOverflowAndSelf(OverflowPosition.Unsafe, SelfPosition.FlexEnd), false)); break;
            case TextAnchorType.Center:
                container.SetDeclaration(new CssPropertyValue<AlignSelf>(AlignSelf.FromOverflowAndSelf(OverflowPosition.Unsafe, SelfPosition.Center), false)); break;
            // Justified stretches the text to fill the frame. Any other anchor type adds no
            // align-self at all.
            case TextAnchorType.Justified:
                container.SetDeclaration(new CssPropertyValue<AlignSelf>(AlignSelf.Stretch, false)); break;
        }

    }
}
