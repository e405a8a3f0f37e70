/*
 * Resizes an int pixel array by choosing one of two resampling filters from the scale ratios and
 * handing the work to that filter. A ColorPlaneSplitter over the input supplies the source width
 * and height for the ratios.
 */
using System;
using SelneNo.CoreExceptions;

internal sealed class AdaptiveResizer : IIntFilter
{
    public AdaptiveResizer() { }
    public int[] Filter(int[] pixels, int width, int newWidth, int newHeight)
    {
        if (pixels == null)
            throw new ArgumentNullException(StringTable.GetString(1522885434));
        if (width == 0 && pixels.Length > 0)
            throw new ImageException(StringTable.GetString(1522885423));
        var planes = new ColorPlaneSplitter(pixels, width);
        double sx = (double)newWidth / (double)planes.GetWidth();
        double sy = (double)newHeight / (double)planes.GetHeight();
        IIntFilter filter;
        // Lanczos3 is used when either axis grows by less than 3x. For example, 100x100 to 250x400
        // gives sx 2.5, so Lanczos3 is chosen. Wbrf is used only when both ratios are at least 3.
        if (sx < 3 || sy < 3)
        {
            filter = new ResamplerFactory().Analyze(ResizeFilter.Lanczos3);
        }
        else
        {
            filter = new ResamplerFactory().Analyze(ResizeFilter.Wbrf);
        }

        if (filter == null)
            return null;
        return filter.Filter(pixels, width, newWidth, newHeight);
    }

}
