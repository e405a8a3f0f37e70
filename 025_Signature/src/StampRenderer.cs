/*
 * Renders stamp signature options into a PNG stream. The base converter's output serves as an
 * optional background image. The stamp's pixel size comes from the explicit width and height or
 * from a crop area. The layout is drawn on an enlarged bitmap so that small stamps are drawn near
 * 1000 px and then resampled down. When a background color, brush or image is set, a second bitmap
 * at the final size receives the clipped background, the centered image and then the stamp on top,
 * and it replaces the output stream. A zero or missing size raises an InvalidParameter error.
 */
using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Options;
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

internal sealed class StampRenderer : ImageConverter
{
    public override Stream Render(SignOptions options)
    {
        StampSignOptions stampSignOptions = options as StampSignOptions;
        int num = 0;
        int num2 = 0;
        MemoryStream memoryStream = new MemoryStream();
        // This stream, which may be null, is used later as the centered background image.
        Stream signature = base.Render(options);
        if (stampSignOptions.SizeMeasureType == MeasureType.Pixels)
        {
            num = stampSignOptions.Width;
            num2 = stampSignOptions.Height;
        }
        // Percents and Millimeters take their size from the crop area as given. Without a crop
        // area, the size stays 0 and the error branch runs.
        if (stampSignOptions.SizeMeasureType == MeasureType.Percents || stampSignOptions.SizeMeasureType == MeasureType.Millimeters)
        {
            Rectangle? cropArea = stampSignOptions.GetCropArea();
            if (cropArea.HasValue)
            {
                num = cropArea.Value.Width;
                num2 = cropArea.Value.Height;
            }
        }
        // The rectangle is at the final, unscaled size, and StampLayout applies the scale itself.
        Rectangle rectangle = new Rectangle(0, 0, num, num2);
        StampLayout stampLayout = null;
        if (num > 0 && num2 > 0)
        {
            int num3 = Math.Min(num, num2);
            // The coefficient is a whole number of at least 1. For example, 150x80 has a smaller
            // side of 80, so the coefficient is ceil(1000/80) = 13 and the layout is drawn on
            // 150x80 scaled by 13. Sides of 1000 or more keep 1.0.
            double scaleCoefficient = (num3 >= 1000) ? 1.0 : Math.Ceiling(1000.0 / (double)num3);
            int scaledWidth = DrawingHelpers2.ScaleInt(num, scaleCoefficient);
            int scaledHeight = DrawingHelpers2.ScaleInt(num2, scaleCoefficient);
            using (Bitmap bitmap = new Bitmap(scaledWidth, scaledHeight, PixelFormat.Format32bppArgb))
            {
                using (Graphics graphics = Graphics.FromImage(bitmap))
                {
                    stampLayout = new StampLayout(stampSignOptions, signature, rectangle, scaleCoefficient);
                    stampLayout.Draw(graphics);
                    graphics.Save();
                }
                // Without scaling, the drawing is saved directly. Otherwise it is reloaded and
                // resampled back to the final size with HighQualityResample.
                if (scaleCoefficient.Equals(1.0))
                {
                    bitmap.Save(memoryStream, ImageFormat.Png);
                }
                else
                {
                    using (MemoryStream memoryStream2 = new MemoryStream())
                    {
                        bitmap.Save(memoryStream2, ImageFormat.Png);
                        StreamUtils.ResetPosition(memoryStream2);
                        using (SelneNo.Image rasterImage = SelneNo.Image.Load(memoryStream2))
                        {
                            rasterImage.Resize(num, num2, SelneNo.ResizeType.HighQualityResample);
                            rasterImage.Save(memoryStream);
                        }
                    }
                }
            }

            // Composition is needed only for a background color, brush or image. Otherwise the
            // stamp-only stream is returned.
            if (stampSignOptions.BackgroundColor != Color.Transparent || signature != null || stampSignOptions.BackgroundBrushStyle != null)
            {
                using (Bitmap bitmap2 = new Bitmap(num, num2, PixelFormat.Format32bppArgb))
                {
                    using (Graphics graphics2 = Graphics.FromImage(bitmap2))
                    {
                        StampLineRenderer2 locationSettings = new StampLineRenderer2();
                        // Clip paths are built from the layout only when some crop type is
                        // requested.
                        if (stampSignOptions.BackgroundColorCropType != StampBackgroundCropType.NoCrop || stampSignOptions.BackgroundImageCropType != StampBackgroundCropType.NoCrop)
                        {
                            locationSettings.BuildPaths(stampSignOptions, stampLayout, rectangle);
                        }
                        if (stampSignOptions.BackgroundColor != Color.Transparent || stampSignOptions.BackgroundBrushStyle != null)
                        {
                            if (stampSignOptions.BackgroundColorCropType != StampBackgroundCropType.NoCrop)
                            {
                                // OuterArea and MiddleArea clip to the outer path. For MiddleArea,
                                // the inner path is cleared to transparent afterwards, which
                                // leaves a ring.
                                if ((stampSignOptions.BackgroundColorCropType == StampBackgroundCropType.OuterArea || stampSignOptions.BackgroundColorCropType == StampBackgroundCropType.MiddleArea) && locationSettings.outerPath != null)
                                {
                                    graphics2.SetClip(locationSettings.outerPath);
                                }
                                if (stampSignOptions.BackgroundColorCropType == StampBackgroundCropType.InnerArea && locationSettings.innerPath != null)
                                {
                                    graphics2.SetClip(locationSettings.innerPath);
                                }
                                // A brush takes precedence over the plain color.
                                if (stampSignOptions.BackgroundBrushStyle != null)
                                {
                                    using (System.Drawing.Brush brush = stampSignOptions.BackgroundBrushStyle.Create(stampSignOptions.GetSignatureConfig(), num, num2))
                                    {
                                        graphics2.FillRectangle(brush, 0, 0, num, num2);
                                    }
                                }
                                else
                                {
                                    graphics2.Clear(stampSignOptions.BackgroundColor);
                                }
                                if (stampSignOptions.BackgroundColorCropType == StampBackgroundCropType.MiddleArea && locationSettings.innerPath != null)
                                {
                                    graphics2.SetClip(locationSettings.innerPath);
                                    graphics2.Clear(Color.Transparent);
                                }
                                if (stampSignOptions.BackgroundColorCropType != StampBackgroundCropType.NoCrop)
                                {
                                    // The clip is reset so that the image and stamp drawn later
                                    // are not limited to the background's area.
                                    graphics2.ResetClip();
                                }
                            }
                            else
                            {
                                // With NoCrop, the whole bitmap is cleared to the background
                                // color.
                                graphics2.Clear(stampSignOptions.BackgroundColor);
                            }
                        }
                        if (signature != null)
                        {
                            using (Bitmap bitmap3 = new Bitmap(signature))
                            {
                                if (bitmap3.Width > 0 && bitmap3.Height > 0)
                                {
                                    // The image is centered. For example, 100x50 on 150x80 lands
                                    // at (25,15). Larger images get negative offsets and are cut
                                    // off on every side.
                                    Point point = new Point((num - bitmap3.Width) / 2, (num2 - bitmap3.Height) / 2);
                                    if ((stampSignOptions.BackgroundImageCropType == StampBackgroundCropType.OuterArea || stampSignOptions.BackgroundImageCropType == StampBackgroundCropType.MiddleArea) && locationSettings.outerPath != null)
                                    {
                                        graphics2.SetClip(locationSettings.outerPath);
                                    }
                                    if (stampSignOptions.BackgroundImageCropType == StampBackgroundCropType.InnerArea && locationSettings.innerPath != null)
                                    {
                                        graphics2.SetClip(locationSettings.innerPath);
                                    }
                                    graphics2.DrawImage(bitmap3, point);
                                    if (stampSignOptions.BackgroundImageCropType == StampBackgroundCropType.MiddleArea && locationSettings.innerPath != null)
                                    {
                                        // The inner hole of a middle-cropped image is refilled
                                        // with the background color. When the color is also
                                        // middle-cropped, the hole is transparent instead, so the
                                        // inner area stays empty.
                                        Color color = stampSignOptions.BackgroundColor;
                                        if (stampSignOptions.BackgroundColorCropType == StampBackgroundCropType.MiddleArea)
                                        {
                                            color = Color.Transparent;
                                        }
                                        graphics2.SetClip(locationSettings.innerPath);
                                        graphics2.Clear(color);
                                    }
                                    if (stampSignOptions.BackgroundImageCropType != StampBackgroundCropType.NoCrop)
                                    {
                                        graphics2.ResetClip();
                                    }
                                }
                            }
                        }
                        // The stamp is drawn last so that it sits above both backgrounds.
                        if (memoryStream != null)
                        {
                            StreamUtils.ResetPosition(memoryStream);
                            using (Bitmap bitmap4 = new Bitmap(memoryStream))
                            {
                                graphics2.DrawImage(bitmap4, new Point(0, 0));
                                graphics2.Save();
                            }
                        }
                        // The stamp-only stream is replaced by the composed PNG, which is the
                        // stream returned.
                        memoryStream.Dispose();
                        memoryStream = new MemoryStream();
                        bitmap2.Save(memoryStream, ImageFormat.Png);
                    }
                }
            }
        }
        else
        {
            SignatureErrors.ThrowFormatted(Localization.InvalidParameter, new object[0]);
        }
        return memoryStream;
    }
}
