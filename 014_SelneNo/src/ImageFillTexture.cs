/// <summary>
/// Builds a tiled texture brush from a CMX image fill. The fill's images are rendered into one
/// bitmap and encoded as PNG bytes. The brush gets a transform that scales the tile, applies the
/// optional matrix and moves the tile to the target bounds. The constructor keeps its own
/// CmxImageFill built from the given fill's fields, and later CreateShape calls read that instance.
/// </summary>
internal class ImageFillTexture : IBoundsMapper
{
    protected readonly SelneNo.FileFormats.Cmx.ObjectModel.Styles.CmxImageFill imageFill;
    protected readonly SelneNo.ResolutionSetting resolution;
    protected readonly SelneNo.Matrix transform;

    public ImageFillTexture(SelneNo.FileFormats.Cmx.ObjectModel.Styles.CmxImageFill fill, SelneNo.Matrix matrix, SelneNo.ResolutionSetting resolutionSetting)
    {
        this.imageFill = new SelneNo.FileFormats.Cmx.ObjectModel.Styles.CmxImageFill
        {
            Images = fill.Images,
            Procedure = fill.Procedure,
            TileOffsetX = fill.TileOffsetX,
            TileOffsetY = fill.TileOffsetY,
            RcpOffset = fill.RcpOffset,
            OffsetType = fill.OffsetType,
            PatternWidth = fill.PatternWidth,
            PatternHeight = fill.PatternHeight,
            IsRelative = fill.IsRelative,
            Rotate180 = fill.Rotate180
        };
        this.transform = matrix;
        this.resolution = resolutionSetting;
    }

    public virtual BrushDescriptor CreateShape(SelneNo.RectangleF bounds)
    {
        // A fill with no images yields no brush, so callers get null.
        if (this.imageFill.Images == null || this.imageFill.Images.Length == 0)
        {
            return null;
        }
        // The ctkj call here and ctkk in the outer finally bracket the rendering on the first
        // image, so ctkk runs even when rendering or tiling throws.
        this.imageFill.Images[0].ctkj();
        try
        {
            System.Drawing.Image image = ImageTools.RenderWithMask(this.imageFill.Images, 1.0);
            try
            {
                return this.RenderTile(image, bounds);
            }
            finally
            {
                // The bitmap can be disposed here because RenderTile has already encoded it to PNG
                // bytes for the brush.
                if (image != null)
                {
                    image.Dispose();
                }
            }
        }
        finally
        {
            this.imageFill.Images[0].ctkk();
        }
    }

    protected BrushDescriptor RenderTile(System.Drawing.Image image, SelneNo.RectangleF bounds)
    {
        SelneNo.SizeF sizeF;
        // Relative pattern sizes are used as scale factors as they stand. Absolute sizes are
        // divided by the image's pixel size, so a 200-unit pattern width on a 100-pixel-wide image
        // scales by 2.
        if (this.imageFill.IsRelative)
        {
            sizeF = new SelneNo.SizeF((float)this.imageFill.PatternWidth, (float)this.imageFill.PatternHeight);
        }
        else
        {
            sizeF = new SelneNo.SizeF((float)this.imageFill.PatternWidth / image.Width, (float)this.imageFill.PatternHeight / image.Height);
        }
        BrushDescriptor result;
        using (System.IO.MemoryStream memoryStream = new System.IO.MemoryStream())
        {
            image.Save(memoryStream, System.Drawing.Imaging.ImageFormat.Png);
            var brush = new TextureBrushModel(memoryStream.ToArray(), System.Drawing.Drawing2D.WrapMode.Tile);
            brush.SetTransform(new TransformMatrix());
            brush.GetTransform().bonp(sizeF.Width, sizeF.Height, System.Drawing.Drawing2D.MatrixOrder.Append);

            if (this.transform != null)
            {
                brush.GetTransform().bonr(ImagingConverter.ToSystemMatrix(this.transform), System.Drawing.Drawing2D.MatrixOrder.Append);
            }
            brush.GetTransform().bonq(bounds.X, bounds.Y, System.Drawing.Drawing2D.MatrixOrder.Append);
            result = brush;
        }
        return result;
    }
}
