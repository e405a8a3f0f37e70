/*
 * Draws the item's text into a target by turning it into a path: the font is resolved through the
 * canvas cache, the bounds and alignment are converted, the bridge is set to pixel units, high
 * quality and single-bit hinting, and the finished path is embedded into the target.
 */
using System;

internal sealed class PageRenderer3 : AlignedText
{
    protected override void Render(RasterCanvas canvas, RasterImage3 image, RenderBridge bridge, DisposableResource target)
    {
        using (TextFont font = FontCache3.ResolveFont(this.GetFont(), new ValueFactory2(canvas.GetCache)))
        {
            FloatRect bounds = RectangleConverter2.ConvertRectangleF(this.GetBounds());
            FloatRect activeBounds = bounds;
            RenderState3 state = DocumentConverter.Convert(this.GetAlignment());
            RenderState3 activeOptions = state;
            // Without converted options, a writable copy of the read-only default is made with
            // FitBlackBox and MeasureTrailingSpaces added.
            bool flag = activeOptions == null;
            if (flag)
            {
                activeOptions = new RenderState3(RenderState3.GetReadOnlyDefault());
                activeOptions.SetHandle(activeOptions.GetHandle() | TextFlags.FitBlackBox | TextFlags.MeasureTrailingSpaces);
            }
            bridge.SetColor(UnitKind.Pixel);
            bridge.SetStyle(Image2.HighQuality);
            bridge.SetShader(HintMode.SingleBitPerPixel);
            using (PathBuilder5 path = new PathBuilder5())
            {
                path.AddString(this.GetText(), font.GetFamily(), (int)font.GetStyle(), font.GetSize(), activeBounds, activeOptions);
                bridge.Embed(target, path);
            }
        }
    }
}
