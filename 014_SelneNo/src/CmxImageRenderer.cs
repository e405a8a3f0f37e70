/*
 * Draws a CMX image object's first raster image into its bound box, working out its size, origin
 * and transform before the draw call.
 */
using SelneNo;
using SelneNo.Extensions;
using SelneNo.FileFormats.Cmx.ObjectModel.Specs;

internal sealed class CmxImageRenderer : CmxVisitor<CmxImageSpec>
{
    public override void Visit(CmxRenderContext renderer)
    {
        RectangleF boundBox = owner.BoundBox;
        float valWidth = boundBox.Width;
        CmxRasterImage cmxRasterImage = owner.Images[0];
        cmxRasterImage.CorrectImageData();
        float valHeight;
        if (owner.KeepAspectRatio())
        {
            // Keeps the source aspect ratio: a box width of 200 with a 400×300 image gives a
            // height of 200*300/400 = 150.
            valHeight = valWidth * cmxRasterImage.Height / cmxRasterImage.Width;
        }
        else
        {
            boundBox = owner.BoundBox;
            valHeight = boundBox.Height;
        }
        boundBox = owner.BoundBox;
        PointF location = boundBox.Location;
        // For non-CMX3 images, Y is reduced by the drawn height, so Y 500 with height 150 gives
        // 350; CMX3 images keep the box location as given.
        if (owner.IsCmx3Image)
        {
            location = new PointF(location.X, location.Y);
        }
        else
        {
            location = new PointF(location.X, location.Y - valHeight);
        }
        if (owner.Matrix.ToGdiMatrix().IsIdentity)
        {
            renderer.DrawBitmap(location, new SizeF(valWidth, valHeight), owner);
        }
        else
        {
            // The transform is reset after drawing so it does not carry over to later objects
            // drawn with the same renderer.
            TransformMatrix matrix = MatrixHelper2.ToAffine(owner.Matrix);
            renderer.SetTransform(matrix);
            renderer.DrawBitmap(location, new SizeF(valWidth, valHeight), owner);
            renderer.ResetTransform();
        }
        // Runs after drawing and reverts the image palette when the image's palette spec requires
        // an order adjustment.
        if (cmxRasterImage.GetPaletteSpec().OrderAdjustmentRequired)
        {
            cmxRasterImage.RevertImagePalette();
        }
    }
}
