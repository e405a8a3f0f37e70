/// <summary>
/// Base class for transformers that filter image bytes and colors.
/// </summary>
internal abstract class ByteFilter : ITransformer2
{
    public abstract void ApplyTransform(ImageEncoder encoder);

    public abstract ColorValue Transform(ColorValue color);

    /// <summary>
    /// Visits the fill's anchor result and the stroke, skipping whichever the shape lacks. A null
    /// anchor is skipped by the private overload before Accept dispatches back into this filter.
    /// </summary>
    public void VisitNode(DrawingShape d)
    {
        if (d.GetFill() != null)
            VisitNode(d.GetFill().GetAnchor());

        if (d.GetStroke() != null)
            VisitNode(d.GetStroke());
    }

    private void VisitNode(AnchorResult d)
    {
        if (d == null)
            return;

        d.Accept(this);
    }

    public void VisitPair(ClusterRun d)
    {
        d.SetStartColor(Transform(d.GetStartColor()));
        d.SetEndColor(Transform(d.GetEndColor()));
    }

    /// <summary>
    /// Decodes the bytes, lets the subclass change them through ApplyTransform, then re-encodes.
    /// The encoder is disposed before returning, and any exception, including one from decoding,
    /// yields ByteTransform's empty bytes instead.
    /// </summary>
    public byte[] Transform(byte[] d)
    {
        try
        {
            ImageEncoder e = new ImageEncoder(d);
            try
            {
                ApplyTransform(e);
                e.Encode();
                return e.GetBytes();
            }
            finally { e.Dispose(); }
        }
        catch
        {
            return ByteTransform.GetEmptyBytes();
        }
    }
}
