/// <summary>
/// Abstract base whose subclasses supply state creation plus attaching, detaching, resolving,
/// lookup and measuring. CreateTransform builds an Element4 from the layout's font size, enabled
/// flag and kerning flag. It passes the matrix as M11, M21, M22, M12 and fixes the offset at 1 and
/// the height at 0. ApplyItem forwards to Attach, and ReleaseItem does nothing.
/// </summary>
internal abstract class GeometryBuilderBase
{
    public abstract WeightBlock CreateState();

    public abstract void Attach(CacheEntry2 entry);

    public abstract void Detach(CacheEntry2 entry);

    public abstract PathGeometry2 Resolve(CacheEntry2 entry);

    public abstract int Lookup(int index);

    public abstract float Measure(int first, int second);

    public static Element4 CreateTransform(TextLayout3 layout, AffineMatrix3 matrix)
    {
        Element4 element = new Element4();
        element.SetThickness(layout.GetFontSize());
        element.SetOffset(1f);
        element.SetHeight(0f);
        element.SetMatrix(matrix.GetM11(), matrix.GetM21(), matrix.GetM22(), matrix.GetM12());
        element.SetIsVisible(layout.GetIsEnabled());
        element.SetIsClosed(layout.GetUseKerning());
        return element;
    }

    public void ApplyItem(CacheEntry2 entry)
    {
        this.Attach(entry);
    }

    public void ReleaseItem(CacheEntry2 entry)
    {
    }
}
