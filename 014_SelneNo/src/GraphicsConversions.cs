/*
 * Converts values between the SelneNo geometry, style and transform types and their System.Drawing
 * counterparts, in both directions. Most methods copy fields one by one, and the array overloads
 * build a new array of the same length. The enum overloads cast by numeric value. A few helpers
 * apply a Transform2D to pens, brushes and rectangles in place or to a new value. Paths become
 * regions by letting a PathClipRecorder visit the path.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Runtime.CompilerServices;
using FontStyle = SelneNo.FontStyle;
using Matrix = System.Drawing.Drawing2D.Matrix;


internal static class GraphicsConversions
{
    /// <summary>
    /// Built from the left, top, right and bottom edges, so the result keeps the same corners as
    /// the source.
    /// </summary>
    public static global::System.Drawing.Rectangle ToDrawing( SelneNo.Rectangle a ) { return global::System.Drawing.Rectangle.FromLTRB( a.X, a.Y, a.Right, a.Bottom ); }
    public static global::System.Drawing.RectangleF ToDrawing( SelneNo.RectangleF a ) { return global::System.Drawing.RectangleF.FromLTRB( a.X, a.Y, a.Right, a.Bottom ); }
    public static global::System.Drawing.RectangleF[] ToDrawing( SelneNo.RectangleF[] a )
    {
        var retVal = new global::System.Drawing.RectangleF[a.Length];
        for ( var i = 0; i < a.Length; i++ ) retVal[i] = global::System.Drawing.RectangleF.FromLTRB( a[i].X, a[i].Y, a[i].Right, a[i].Bottom );
        return retVal;
    }
    public static global::System.Drawing.Point ToDrawing( SelneNo.Point a ) { return new global::System.Drawing.Point( a.X, a.Y ); }
    public static global::System.Drawing.PointF ToDrawing( SelneNo.PointF a ) { return new global::System.Drawing.PointF( a.X, a.Y ); }
    public static global::System.Drawing.PointF[] ToDrawing( SelneNo.PointF[] a )
    {
        var retVal = new global::System.Drawing.PointF[a.Length];
        for ( var i = 0; i < a.Length; i++ ) retVal[i] = new global::System.Drawing.PointF( a[i].X, a[i].Y );
        return retVal;
    }
    public static global::System.Drawing.Size ToDrawing( SelneNo.Size a ) { return new global::System.Drawing.Size( a.Width, a.Height ); }
    public static global::System.Drawing.SizeF ToDrawing( SelneNo.SizeF a ) { return new global::System.Drawing.SizeF( a.Width, a.Height ); }

    /// <summary>
    /// These casts keep the numeric value, so each member maps to the System.Drawing member with
    /// the same underlying number.
    /// </summary>
    public static global::System.Drawing.FontStyle ToDrawing( FontStyle a ) { return (global::System.Drawing.FontStyle)a; }
    public static global::System.Drawing.Drawing2D.DashStyle ToDrawing( SelneNo.DashStyle a ) { return (global::System.Drawing.Drawing2D.DashStyle)a; }
    public static global::System.Drawing.Drawing2D.MatrixOrder ToDrawing( SelneNo.MatrixOrder a ) { return (global::System.Drawing.Drawing2D.MatrixOrder)a; }
    public static global::System.Drawing.Drawing2D.WrapMode ToDrawing( SelneNo.WrapMode a ) { return (global::System.Drawing.Drawing2D.WrapMode)a; }

    /// <summary>
    /// A null transform gives a new identity Matrix. The arguments are passed in Matrix order: m11,
    /// m12, m21, m22, dx, dy.
    /// </summary>
    public static Matrix ToDrawing( Transform2D a )
    {
        if ( a == null ) return new Matrix();
        // A zero scale whose row has no shear either is replaced by 1, so a degenerate axis is
        // never collapsed. For example, ScaleX 0 and ScaleY 2 give a matrix that scales X by 1
        // and Y by 2.
        var scaleX = a.ScaleX == 0 && a.ShearY == 0 ? 1 : a.ScaleX;
        var shearY = a.ShearY;
        var shearX = a.ShearX;
        var scaleY = a.ScaleY == 0 && a.ShearX == 0 ? 1 : a.ScaleY;
        var offsetX = a.OffsetX;
        var offsetY = a.OffsetY;
        return new Matrix( scaleX, shearY, shearX, scaleY, offsetX, offsetY );
    }

    public static SelneNo.PointF ToAspose( System.Drawing.PointF a ) { return new SelneNo.PointF( a.X, a.Y ); }
    public static SelneNo.Point ToAspose( System.Drawing.Point a ) { return new SelneNo.Point( a.X, a.Y ); }
    /// <summary>
    /// Here the copy goes through X, Y, Width and Height rather than edges, the reverse of
    /// ToDrawing.
    /// </summary>
    public static SelneNo.RectangleF ToAspose( System.Drawing.RectangleF a ) { return new SelneNo.RectangleF( a.X, a.Y, a.Width, a.Height ); }
    public static SelneNo.Rectangle ToAspose( System.Drawing.Rectangle a ) { return new SelneNo.Rectangle( a.X, a.Y, a.Width, a.Height ); }
    public static SelneNo.PointF[] ToAspose( System.Drawing.PointF[] a )
    {
        var retVal = new SelneNo.PointF[a.Length];
        for ( var i = 0; i < a.Length; i++ ) retVal[i] = new SelneNo.PointF( a[i].X, a[i].Y );
        return retVal;
    }
    public static SelneNo.SizeF ToAspose( System.Drawing.SizeF a ) { return new SelneNo.SizeF( a.Width, a.Height ); }
    public static SelneNo.Size ToAspose( System.Drawing.Size a ) { return new SelneNo.Size( a.Width, a.Height ); }
    /// <summary>
    /// The work is handed to RegionSerializer.ConvertRegionToPath.
    /// </summary>
    public static Aspose.Rendering.GarmenixPath ToAspose( System.Drawing.Region a ) { return RegionSerializer.ConvertRegionToPath( a ); }

    /// <summary>
    /// Each of the four flags is tested on its own and added to Regular, and any other bits are
    /// dropped. For example, Bold | Underline gives Bold | Underline.
    /// </summary>
    public static FontStyle ToAspose( global::System.Drawing.FontStyle a )
    {
        var retVal = FontStyle.Regular;
        if ( (a & global::System.Drawing.FontStyle.Bold) == global::System.Drawing.FontStyle.Bold ) retVal |= FontStyle.Bold;
        if ( (a & global::System.Drawing.FontStyle.Italic) == global::System.Drawing.FontStyle.Italic ) retVal |= FontStyle.Italic;
        if ( (a & global::System.Drawing.FontStyle.Underline) == global::System.Drawing.FontStyle.Underline ) retVal |= FontStyle.Underline;
        if ( (a & global::System.Drawing.FontStyle.Strikeout) == global::System.Drawing.FontStyle.Strikeout ) retVal |= FontStyle.Strikeout;
        return retVal;
    }
    /// <summary>
    /// Only ScaleX scales the width. For example, width 2 under ScaleX 3 becomes 6. The pen's
    /// brush, if any, also gets the transform.
    /// </summary>
    public static void ScaleWidths( PenStyle2 a, Transform2D m ) { a.SetWidth( a.GetWidth() * m.ScaleX ); if ( a.GetBrush() != null ) ApplyTransform( a.GetBrush(), m ); }
    /// <summary>
    /// Only WrappedBrushBase brushes change. A non-identity transform is multiplied by m in place,
    /// and a missing or identity transform is replaced by m itself.
    /// </summary>
    public static void ApplyTransform( BrushBase a, Transform2D m ) { WrappedBrushBase b = a as WrappedBrushBase; if ( b != null ) { if ( b.GetTransform() != null && !b.GetTransform().IsIdentity() ) b.GetTransform().Multiply( m ); else b.SetTransform( m ); } }
    /// <summary>
    /// Only the top-left and bottom-right corners are transformed, and they become the new edges.
    /// For example, (0,0,10,5) under a scale of 2 gives (0,0,20,10).
    /// </summary>
    public static RectangleF TransformRectangle( Rectangle r, Transform2D m ) { var pn = new PointF[] { new PointF(r.X, r.Y), new PointF(r.Right, r.Bottom) }; m.TransformPoints(pn); return RectangleF.FromLTRB( pn[0].X, pn[0].Y, pn[1].X, pn[1].Y ); }

    /// <summary>
    /// A null path or one with no shapes gives null rather than an empty region. Otherwise the
    /// recorder visits the path and returns the region it built.
    /// </summary>
    public static Region ToRegion( Aspose.Rendering.GarmenixPath a )
    {
        if ( a == null || a.GetShapeCount() <= 0 ) return null;
        var recorder = new PathClipRecorder();
        a.Accept( recorder );
        return recorder.GetClipRegion();
    }
}
