/*
 * Resizes a block of ARGB pixels and forwards the result to a downstream loader. Process takes a
 * target rectangle from xda and picks a renderer by resize type. The pixels then go through three
 * chained sdk calls: with the border size, then with the renderer at the bordered and scaled size,
 * and last at the target size. The last output goes to the loader over the target area. The weight
 * structs hold a source index and weight per entry, plus a count and a sum per contribution.
 */
using System;
using Aspose.PSD;

internal sealed partial class ResamplingProcessor : PixelLoaderBase2
{
    private readonly ResizeType resizeType;

    public ResamplingProcessor(int sourceWidth, int sourceHeight, int destinationWidth, int destinationHeight, IPartialArgb32PixelLoader loader, ResizeType resizeType, Cache cache)
        : base(sourceWidth, sourceHeight, destinationWidth, destinationHeight, loader, cache)
    {
        this.resizeType = resizeType;
    }

    public override void Process(Rectangle pixelsRectangle, int[] pixels, Point start, Point end)
    {
        Rectangle scaled = this.xda(pixelsRectangle);
        // An empty target area returns early, so the loader is not called at all.
        if (scaled.Width <= 0 || scaled.Height <= 0)
        {
            return;
        }

        int left = scaled.Left;
        int top = scaled.Top;
        IPartialArgb32PixelLoader loader = aggo();
        ScalingRendererBase renderer = ScalingRendererBase.ivf(resizeType);

        int sourceWidth = pixelsRectangle.Width;
        int sourceHeight = pixelsRectangle.Height;
        int targetWidth = scaled.Width;
        int targetHeight = scaled.Height;
        // Growth in either dimension counts as enlarging. Only then is a border used, sized as the
        // renderer's ivf value rounded up, so 2.5 gives 3.
        bool enlarging = targetWidth > sourceWidth || targetHeight > sourceHeight;
        int border = enlarging ? (int)Math.Ceiling(renderer.ivf()) : 0;

        // The bordered source is scaled by the same ratio as the target. Source width 100, border
        // 3 and target width 200 give round(106 * 2.0) = 212.
        int resampledWidth = (int)Math.Round((sourceWidth + border * 2) * ((double)targetWidth / sourceWidth));
        int resampledHeight = (int)Math.Round((sourceHeight + border * 2) * ((double)targetHeight / sourceHeight));

        int[] bordered = sdk(pixels, sourceWidth, sourceHeight, border, enlarging);
        int[] resampled = sdk(bordered, resampledWidth, resampledHeight, renderer);
        int[] result = sdk(resampled, targetWidth, targetHeight, enlarging);

        Rectangle area = new Rectangle(left, top, targetWidth, targetHeight);
        // Passes the area's location as the start point and its right and bottom edges as the end
        // point.
        loader.Process(area, result, area.Location, new Point(area.Right, area.Bottom));
    }

    private struct PixelWeight
    {
        public int Index;
        public double Weight;
    }

    private struct PixelContribution
    {
        public int Count;
        public PixelWeight[] Weights;
        public double WeightSum;
    }
}
