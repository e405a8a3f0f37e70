/*
 * Sets up a gradient point option container from a frame rectangle: an empty rectangle selects
 * mode 0 and any other rectangle mode 1. A cqj container for that mode becomes the inner source
 * and its values are stored under "shape_anchor". A starting list then goes to akww or akwx, and
 * finally aewi is registered with the inner source through aewg.
 */
using System.Collections.Generic;
using Aspose.PSD;
using Aspose.PSD.FileFormats.Core.VectorPaths;

internal sealed partial class GradientPointSource : OptionsContainer
{
    private int pointMode;
    private OptionsContainer innerSource;

    public GradientPointSource(Rectangle singleFrameSize)
    {
        this.SetPointMode(singleFrameSize.IsEmpty ? 0 : 1);
        this.SetInnerSource(new cqj(this.PointMode()));
        this.SetValue("shape_anchor", this.InnerSource().GetValues());
        if (this.PointMode() == 1)
        {
            // A 100 by 50 frame gives the list {0, 0, 100, 50}.
            this.akww(new List<double> { 0D, 0D, singleFrameSize.Width, singleFrameSize.Height });
        }
        else
        {
            this.akwx(new List<double> { 0D, 0D });
        }

        this.SubscribeToChanges();
    }

    public int PointMode()
    {
        return this.pointMode;
    }

    private void SetPointMode(int value)
    {
        this.pointMode = value;
    }

    public OptionsContainer InnerSource()
    {
        return this.innerSource;
    }

    private void SetInnerSource(OptionsContainer value)
    {
        this.innerSource = value;
    }

    private void SubscribeToChanges()
    {
        this.InnerSource().aewg(this.aewi);
    }
}
