/*
 * Turns a text frame's effective anchoring into flex layout values: the container is always made a
 * flex box, then an align-items value is picked from the anchor type.
 */
using Aspose.Slides;

internal static class TextAnchorWriter
{
    private static void WriteAnchor(IValueList fro, ITextFrameFormatEffectiveData fmt)
    {
        fro.AddOrReplace(DisplayMode.Flex);
        // Bottom, center and top map to flex-end, center and flex-start, justified stretches the
        // items, and any other anchor type leaves only the flex display added.
        switch (fmt.AnchoringType)
        {
            case TextAnchorType.Bottom:
                fro.AddOrReplace(AlignItems.FromOverflowAndSelfPosition(DrawingMode.Default, ShapeKind6.FlexEnd));
                return;
            case TextAnchorType.Justified:
                fro.AddOrReplace(AlignItems.Stretch);
                return;
            case TextAnchorType.Center:
                fro.AddOrReplace(AlignItems.FromOverflowAndSelfPosition(DrawingMode.Default, ShapeKind6.Center));
                return;
            case TextAnchorType.Top:
                fro.AddOrReplace(AlignItems.FromOverflowAndSelfPosition(DrawingMode.Default, ShapeKind6.FlexStart));
                return;
        }
    }
}
