/*
 * Builds a tiled texture brush from the images of a CMX image fill, placed at a bounds rectangle.
 * The constructor copies the fill's settings into a new fill object, but the Images array is still
 * shared. Crop converts the images to a bitmap and hands it to CreateTextureBrush. That method
 * encodes the bitmap as PNG and builds the brush transform: pattern scale, then the optional
 * matrix, then translation to the bounds origin.
 */
namespace SelneNo
{
    using System.Linq;
    using System.IO;
    using SelneNo.FileFormats.Cmx.ObjectModel.Styles;
    using SelneNo.FileFormats.Wmf;
    using System.Drawing.Drawing2D;

    internal class ImageFillBrush : IImageCropper
    {
        protected readonly CmxImageFill imageFill;
        protected readonly ResolutionSetting resolution;
        protected readonly Matrix transform;

        public ImageFillBrush(CmxImageFill fill, Matrix matrix, ResolutionSetting resolutionSetting)
        {
            this.imageFill = new CmxImageFill { 
				Images = fill.Images, 
				Procedure = fill.Procedure, 
				TileOffsetX = fill.TileOffsetX, 
				TileOffsetY = fill.TileOffsetY, 
				RcpOffset = fill.RcpOffset, 
				OffsetType = fill.OffsetType, 
				PatternWidth = fill.PatternWidth, 
				PatternHeight = fill.PatternHeight, 
				IsRelative = fill.IsRelative, 
				Rotate180 = fill.Rotate180 };
            this.transform = matrix;
            this.resolution = resolutionSetting;
        }

        public virtual BrushBase Crop(RectangleF bounds)
        {
            // With a null or empty Images array, Crop returns null rather than throwing.
            if (this.imageFill.Images == null || this.imageFill.Images.Length == 0)
            {
                return null;
            }

            // dksf is called on the first image before conversion and dksg in the finally block.
            // dksg therefore runs even when conversion or brush creation throws.
            this.imageFill.Images[0].dksf();

            try
            {
                // The bitmap is disposed on return; the brush is built from PNG bytes of it, not
                // from the bitmap object.
                using (System.Drawing.Image bitmap = RasterImageConverter.ToBitmap(this.imageFill.Images, 1.0))
                {
                    return this.CreateTextureBrush(bitmap, bounds);
                }
            }
            finally
            {
                this.imageFill.Images[0].dksg();
            }
        }

        protected BrushBase CreateTextureBrush(System.Drawing.Image image, RectangleF bounds)
        {
            SizeF scale;
            // Relative fills use PatternWidth and PatternHeight directly as scale factors.
            // Otherwise the pattern size is divided by the image size, so a 200-wide pattern over
            // a 100-pixel-wide image scales by 2.
            if (this.imageFill.IsRelative)
            {
                scale = new SizeF(this.imageFill.PatternWidth, this.imageFill.PatternHeight);
            }
            else
            {
                scale = new SizeF(this.imageFill.PatternWidth / image.Width, this.imageFill.PatternHeight / image.Height);
            }

            using (MemoryStream stream = new MemoryStream())
            {
                image.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
                ImageTextureBrush brush = new ImageTextureBrush(stream.ToArray(), WrapMode.Tile);
                // Each step is appended, so points are scaled first, then multiplied by the fill
                // matrix when one is set, and finally moved by bounds.X and bounds.Y.
                brush.SetTransform(new Transform2D());
                brush.GetTransform().Scale(
                    scale.Width,
                    scale.Height,
                    MatrixOrder.Append);
                if (this.transform != null)
                {
                    brush.GetTransform().Multiply(DrawingTypeConverter.FromImagingMatrix(transform), MatrixOrder.Append);
                }

                brush.GetTransform().Translate(
                    bounds.X,
                    bounds.Y,
                    MatrixOrder.Append);
                return brush;
            }
        }
    }
}
