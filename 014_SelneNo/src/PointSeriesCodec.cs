/// <summary>
/// Saves a PolylineShape as its line color followed by one entry per point, and rebuilds one by
/// reading the color first and then every point node.
/// </summary>
sealed class PointSeriesCodec : ElementWriter2
{
    /// <inheritdoc />
    protected override string __n0f27a22bbffcad1f005223ae()
        => StringDecoder.DecodeString(312809420);
    /// <inheritdoc />
    public override bool IsApplicable(SceneNode o)
        => o is PolylineShape;
    /// <inheritdoc />
    protected override void WriteElement(SceneNode o, LazyPackageReader writer)
    {
        // The as cast relies on IsApplicable having accepted o, and that check admits only
        // PolylineShape.
        var polyline = o as PolylineShape;
        writer.GetLazyReader().cnto(StringDecoder.DecodeString(312809439), polyline.LineColor);
        foreach (System.Drawing.PointF point in polyline.Points)
            writer.GetLazyReader().cntm(StringDecoder.DecodeString(312809455), point);
    }
    /// <inheritdoc />
    protected override SceneNode CreateElement(ConfigReader loader)
    {
        System.Collections.Generic.List<System.Drawing.PointF> pts = new System.Collections.Generic.List<System.Drawing.PointF>();
        // Without a readable color no shape is built and null is returned, whatever point nodes
        // exist.
        if (loader.TryGetColor(StringDecoder.DecodeString(312809439), out ArgbColor lineColor))
        {
            foreach (ElementNode x in loader.GetNodes(StringDecoder.DecodeString(312809455)))
            {
                // Each node is read inside its own ContextScope; a node that cptk cannot turn into
                // a point is dropped rather than stopping the load.
                using (var t = new ContextScope(x))
                    if (loader.cptk(out System.Drawing.PointF p))
                        pts.Add(p);
            }
            return new PolylineShape(pts.ToArray(), lineColor);
        }
        return null;
    }
}
