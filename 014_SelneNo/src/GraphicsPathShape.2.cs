/*
 * Draws a path with the shape's pen, either through the imaging renderer or by turning the path
 * into a System.Drawing path. GetClipBounds and DrawWithPen share that converted path in gdiPath:
 * the bounds call creates it, and the draw call uses it and disposes it, converting anew if no
 * bounds call came first.
 */
using SelneNo.Extensions;

using pd = System.Drawing;
using pdd2 = System.Drawing.Drawing2D;

using imgc = SelneNo;


internal sealed class GraphicsPathShape : PenRendererBase, IGraphicsRenderer
{
    private imgc.GraphicsPath imagingPath;
    private pdd2.GraphicsPath gdiPath;

    public GraphicsPathShape()
    {
    }

    public imgc.GraphicsPath GetPath()
    {
        return imagingPath;
    }

    public void SetPath(imgc.GraphicsPath path)
    {
        imagingPath = path;
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }

        if (this == obj)
        {
            return true;
        }

        if (obj.GetType() != GetType())
        {
            return false;
        }

        return EqualsShape((GraphicsPathShape)obj);
    }

    public override int GetHashCode()
    {
        unchecked
        {
            // Overflow wraps in the unchecked block; a null path adds 0.
            return (base.GetHashCode() * 397) ^ (imagingPath != null ? imagingPath.GetHashCode() : 0);
        }
    }

    public void Render(imgc.Graphics g)
    {
        PenStyle2 penStyle = DrawingTypeConverter.FromImagingPen(GetPen());
        Aspose.Rendering.GarmenixPath sc = GdiConversions.ToGarmenixPath(this.GetPath());
        sc.ApplyPen(penStyle);
        g.GetRenderer().DrawPath(sc);
    }

    public override imgc.Rectangle GetClipBounds(pd.Graphics g)
    {
        if (this.gdiPath != null)
        {
            this.gdiPath.Dispose();
        }

        this.gdiPath = this.GetPath().ToGdiGraphicsPath();
        var bound = this.gdiPath.GetBounds(new pdd2.Matrix());
        // Each side grows by a twentieth of the size: a 100 by 40 box gains 5 and 2 on every side,
        // becoming 110 by 44.
        bound.Inflate(bound.Width / 20, bound.Height / 20);
        return RasterRenderer.GetBoundsInflated(g, (pd.GraphicsUnit)GetUnit(), GraphicsConversions.ToAspose(bound));
    }

    protected override void DrawWithPen(imgc.RasterImage image, pd.Bitmap bitmap, pd.Graphics graphics, pd.Pen pen)
    {
        if (gdiPath == null)
        {
            gdiPath = this.GetPath().ToGdiGraphicsPath();
        }

        try
        {
            graphics.DrawPath(pen, gdiPath);
        }
        finally
        {
            // Disposing in finally frees the path even if drawing throws; the next bounds or draw
            // call converts it again.
            gdiPath.Dispose();
            gdiPath = null;
        }
    }

    protected bool EqualsShape(GraphicsPathShape other)
    {
        return base.Equals(other) && object.Equals(imagingPath, other.imagingPath);
    }
}
