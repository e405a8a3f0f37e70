/*
 * Drawing canvas backed by one int per pixel of a fixed rectangle. It keeps a clip rectangle, an
 * optional transform and a transparent default fill. Lists hold regions, runs and stacked
 * transforms.
 */
using System.Collections.Generic;

internal sealed partial class RegionBuffer : IDrawingCanvas, IDrawingBase
{
    private global::Aspose.PSD.Rectangle bounds;
    private readonly int pixelCount;
    private readonly int[] pixels;
    private global::Aspose.PSD.Rectangle clipBounds;
    private MatrixValue transform;
    private bool hasTransform;
    private global::Aspose.PSD.Color fillColor = global::Aspose.PSD.Color.Transparent;
    private List<global::Aspose.PSD.Rectangle> regions = new List<global::Aspose.PSD.Rectangle>();
    private cmx.cmz<int> currentRun = new cmx.cmz<int>();
    private List<cmx.cmz<int>> runs = new List<cmx.cmz<int>>();
    private List<MatrixValue> transformStack = new List<MatrixValue>();
    private cmx.cmz<int> pendingRun = new cmx.cmz<int>();
    private bool isEnabled = true;
    public RegionBuffer(Aspose.PSD.Rectangle area)
    {
        bounds = area;
        // Sized width times height, so a 100 by 50 area gives 5000 entries; the array exists
        // before adza runs.
        pixels = new int[bounds.Width * bounds.Height];
        pixelCount = pixels.Length;
        adza();
        // Set after adza, so the clip starts as the full area whatever adza did to it.
        clipBounds = bounds;
    }
}
