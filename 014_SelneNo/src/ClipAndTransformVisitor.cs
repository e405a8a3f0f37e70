/*
 * Adjusts composite path nodes during a rendering walk. Each TransformedPath gets a matrix built
 * from the stored one, with its offsets scaled by the parent's scale. That matrix becomes the
 * path's transform or is appended to its existing style matrix. When clip bounds were given, the
 * path is replaced by, or fitted to, a rectangle of the clip's size at the origin, and its path
 * transform is set to the inverse of the style matrix.
 */
using SelneNo;

internal sealed class ClipAndTransformVisitor : INodeRenderer
{
    protected Transform2D transform;
    private RectangleF? clipBounds;
    public ClipAndTransformVisitor(Transform2D transform, RectangleF? clipBounds)
    {
        this.transform = transform.Clone();
        this.clipBounds = clipBounds;
    }
    public void RenderNode(Aspose.Rendering.GarmenixNode node, RectangleF bounds, Transform2D parentTransform)
    {
        // Non-composite nodes are skipped here, and composites that aren't TransformedPath pass
        // through untouched below.
        if (!(node is Aspose.Rendering.GarmenixCompositeNode))
        {
            return;
        }
        if (parentTransform == null)
        {
            parentTransform = new Transform2D();
        }
        TransformedPath path = node as TransformedPath;
        if (path != null)
        {
            // Only the offsets are scaled by the parent, while scale and shear are copied
            // unchanged; for example, offsets (10, 5) with parent scales 2 and 3 give (20, 15).
            Transform2D local = new Transform2D(transform.ScaleX, transform.ShearY, transform.ShearX, transform.ScaleY, transform.OffsetX * parentTransform.ScaleX, transform.OffsetY * parentTransform.ScaleY);
            if (path.GetStyle() == null)
            {
                path.SetTransform(local);
            }
            else
            {
                path.GetStyle().Multiply(local, System.Drawing.Drawing2D.MatrixOrder.Append);
            }
            if (clipBounds.HasValue)
            {
                System.Drawing.RectangleF clip = GraphicsConversions.ToDrawing(clipBounds.Value);
                // Keeps the clip's size but moves it to the origin, so only its width and height
                // matter.
                clip = new System.Drawing.RectangleF(0, 0, clip.Width, clip.Height);
                if (path.GetPath() == null)
                {
                    path.SetPath(Aspose.Rendering.GarmenixPath.dptx(clip));
                }
                else
                {
                    path.SetPath(PathBoundsHelper.FitPathToRect(path.GetPath(), clip));
                }
                path.GetPath().SetTransform(path.GetStyle().Inverse());
            }
        }
    }
}
