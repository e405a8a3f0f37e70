/*
 * Builds a shape group for a picture. The picture stream is rendered once per stream hash at 21600
 * by 21600, and each call wraps that cached content in a new group with its own clip, transform
 * and hyperlink.
 */
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;

/// <summary>
/// Creates shapes for pictures and caches the rendered content.
/// </summary>
internal sealed class ShapeImageFactory
{
    private readonly Hashtable cache = new Hashtable();

    public ShapeImageFactory()
    {
    }

    public ShapeGroup2 CreateShape(PictureShape picture, ProcessingFlag flags)
    {
        int hash = CropSettings.ComputeHashFromStream(picture.Stream, null);
        // Hashtable returns null for an absent key, so null means not rendered yet; pictures with
        // equal stream hashes share one rendered content.
        ShapeGroup2 content = (ShapeGroup2)cache[hash];
        if (content == null)
        {
            content = PdfPageRecorder.RenderPage(picture.Stream, new SizeF(21600f, 21600f), flags);
            cache[hash] = content;
        }

        ShapeGroup2 shape = new ShapeGroup2();
        shape.AddChild(content);
        RectangleF bounds = new RectangleF(0f, 0f, 21600f, 21600f);
        if (!CropSettings.IsNullOrEmpty(picture.Crop))
        {
            bounds = picture.Crop.ApplyToRectangleF(bounds);
            shape.SetClip(CompositeShape.FromRectangle(bounds));
        }

        shape.SetRenderTransform(new TransformMatrix());
        // Prepended steps apply in reverse order: shift by the crop origin, scale the bounds to
        // the picture size, then move to the picture origin. Uncropped, a 216 by 108 picture maps
        // the corner 21600,21600 to its origin plus 216,108.
        shape.RenderTransform.Translate(picture.Origin.X, picture.Origin.Y, MatrixOrder.Prepend);
        shape.RenderTransform.Scale(picture.Size.Width / bounds.Width, picture.Size.Height / bounds.Height, MatrixOrder.Prepend);
        shape.RenderTransform.Translate(-bounds.X, -bounds.Y, MatrixOrder.Prepend);
        shape.SetHyperlink(picture.Hyperlink);
        return shape;
    }
}
