/*
 * Places image watermarks on presentation slides, either once or repeated at the tile points
 * computed from the slide size. Tiling reuses one watermark object, moving it to each point and
 * processing the slide again each time. Shape locking and picture effects are applied through
 * overrides and helpers of the shape base class.
 */
using System.Drawing;
using System.Collections.Generic;
using GalnoRas.Watermark;
using GalnoRas.Watermark.Contents;
using GalnoRas.Watermark.Contents.Presentation;
using GalnoRas.Watermark.Options.Presentation;
using GalnoRas.Watermark.Watermarks;
using Aspose.Slides;
using Aspose.Slides.Effects;

/// <summary>
/// Applies image watermarks to presentation slides.
/// </summary>
internal sealed partial class PresentationImageWatermarker : ShapeWatermarkBase, IWatermarkApplier2<ImageWatermark, PresentationBaseSlide>, IWatermarkApplierBase
{
    private readonly Dictionary<StreamSlice, IPPImage> imageCache = new Dictionary<StreamSlice, IPPImage>();

    /// <summary>
    /// Initializes a new instance of the <see cref="PresentationImageWatermarker"/> class.
    /// </summary>
    public PresentationImageWatermarker()
    {
    }

    public void ApplyTo(Watermark watermark, ContentPart part, SettingsCollection options)
    {
        // Both casts throw InvalidCastException if the caller passes another watermark or content
        // type.
        ProcessInternal((ImageWatermark)watermark, (PresentationBaseSlide)part, options);
    }

    /// <summary>
    /// Applies the watermark to the slide. Tiles content, if <see cref="ImageWatermark.TileOptions"/> specified. 
    /// </summary>
    public void ProcessInternal(ImageWatermark watermark, PresentationBaseSlide part, SettingsCollection options)
    {
        // With tiling, the watermark size is converted from pixels to points so it matches the
        // slide width and height used by the tiler.
        if (watermark.TileOptions != null)
        {
            TileOptions tileOptions = watermark.TileOptions;
            double partWidth = part.GetSlideWidth();
            double partHeight = part.GetSlideHeight();
            double sizeY = UnitConverter6.PixelsToPoints(watermark.CreateOptions().GetY());
            double sizeX = UnitConverter6.PixelsToPoints(watermark.CreateOptions().GetX());
            // The rotate angle passed here is read once, before the loop changes it.
            IEnumerable<Position2> watermarkPoints = WatermarkTiler.ComputeTilePoints(tileOptions, partWidth, partHeight, sizeY, sizeX, watermark.RotateAngle, false);
            foreach (Position2 watermarkPoint in watermarkPoints)
            {
                // The loop changes the caller's watermark, so after it finishes X, Y and possibly
                // RotateAngle hold the values of the last tile.
                watermark.X = watermarkPoint.GetX();
                watermark.Y = watermarkPoint.GetY();
                // When a point has no Z value, the angle from the previous tile, or the original
                // one, is kept.
                if (watermarkPoint.GetZ().HasValue)
                {
                    watermark.RotateAngle = watermarkPoint.GetZ().Value;
                }
                ProcessSlide(watermark, part, options);
            }
        }
        else
        {
            ProcessSlide(watermark, part, options);
        }
    }

    protected override void ApplyShapeSettings(IShape shape, PresentationShapeSettings settings)
    {
        // The cast assumes the shape's lock is a picture frame lock; any other lock type throws
        // InvalidCastException.
        if (settings.IsLocked)
        {
            ((IPictureFrameLock)shape.ShapeLock).SelectLocked = true;
        }
    }

    /// <summary>
    /// Sets picture effects.
    /// </summary>
    private static void SetEffects(IPictureFrame picture, PresentationImageEffects imageEffects)
    {
        // A null effects object leaves the picture unchanged.
        if (imageEffects != null)
        {
            if (!imageEffects.ChromaKey.IsEmpty)//set transparency
            {
                // The color change effect turns every pixel of the chroma key color transparent.
                IColorChange colorChangeEffect = picture.PictureFormat.Picture.ImageTransform.AddColorChangeEffect();
                colorChangeEffect.FromColor.Color = ColorConverter.ToColor(imageEffects.ChromaKey);
                colorChangeEffect.ToColor.Color = Color.Transparent;
            }

            if (imageEffects.GrayScale)
            {
                picture.PictureFormat.Picture.ImageTransform.AddGrayScaleEffect();
            }

            // The luminance effect is added whenever effects are given, even when brightness and
            // contrast are left at their defaults.
            var brightness = (float)MathHelpers2.ToPercentage(imageEffects.Brightness, 0.0, 1);
            var contrast = (float)MathHelpers2.ToPercentage(imageEffects.Contrast, 0.0, 1);
            picture.PictureFormat.Picture.ImageTransform.AddLuminanceEffect(brightness, contrast);

            ApplyLineFormat(picture.LineFormat, imageEffects.BorderLineFormat);
        }
    }
}
