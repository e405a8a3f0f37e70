/*
 * Applies a scale-viewport-extent WMF record by scaling the tree's viewport width and height by
 * the record's X and Y ratios.
 */
using SelneNo.FileFormats.Wmf.Objects;

internal sealed class ViewportExtScaler : WmfRecordHandler
{
    public override void Apply(WmfObject record, bool quavaLiobjects, IPositionable wmfTree)
    {
        if (!(record is WmfScaleViewportExt wmfScaleViewportExt))
        {
            throw new System.ArgumentException(GetType().Name + " can't clone record " + record.GetType().Name);
        }

        var vp = wmfTree.__n5494c4c189119ddac4bbeb55().bxzh().ExtViewport;
        // Multiplies before dividing: width 100 with XNum 3 and XDenom 2 gives 300 / 2 = 150.
        vp.Width = (vp.Width * wmfScaleViewportExt.XNum) / wmfScaleViewportExt.XDenom;
        vp.Height = (vp.Height * wmfScaleViewportExt.YNum) / wmfScaleViewportExt.YDenom;
        wmfTree.__n5494c4c189119ddac4bbeb55().bxzh().ExtViewport = vp;
    }
}
