/*
 * Renders a stamp signature to a PNG stream in two layers. The stamp itself is drawn by
 * StampLayout, at a larger scale when the stamp is small, and then resampled down. A background
 * layer is built separately, filled with a colour or brush and the base renderer's image and
 * optionally cropped to regions of the layout, and the stamp is drawn on top of it. When no
 * colour, brush or base image is set, the stamp alone is saved.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using GalnoRas.Signature.Options;
using PixelFormat = System.Drawing.Imaging.PixelFormat;
using ResizeType = SelneNo.ResizeType;
using StampBackgroundCropType = GalnoRas.Signature.Domain.StampBackgroundCropType;

internal sealed class StampRenderer2 : TransparentSignatureRenderer
{
    /// <summary>
    /// Smallest side, in pixels, that the stamp is drawn at before it is scaled back down.
    /// </summary>
    private const int MinInnerSize = 1000;

    public override Stream CreateSignedStream(SignOptions stampOptionsBase)
    {
        var stampOptions = stampOptionsBase as StampSignOptions;
        var stamp = new MemoryStream();
        int width = 0;
        int height = 0;
        // The layout size is measured at the origin and used for the final image, the background
        // and the crop regions.
        var signatureSize = stampOptions.GetOrCreateRenderer().GetSignatureRectangle(0, 0);
        width = signatureSize.Width;
        height = signatureSize.Height;
        var outerRectangle = new Rectangle(0, 0, width, height);
        StampLayout middleRectangle = null;

        if (width > 0 && height > 0)
        {
            Image fullSize = CreateInnerStampForTransparentBackground(stampOptions, outerRectangle, out middleRectangle);
            Image outer = CreateStampForTransparentBackground(stampOptionsBase, stampOptions, outerRectangle,
                middleRectangle);

            // A null background means no colour, brush or base image was set.
            if (outer != null)
            {
                var graph = Graphics.FromImage(outer);
                try
                {
                    graph.DrawImage(fullSize, new Point(0, 0));
                    graph.Save();
                }
                finally
                {
                    if (graph != null)
                    {
                        ((IDisposable)graph).Dispose();
                    }
                }

                // The stream is not rewound after saving, so a reader has to seek to the start
                // first.
                outer.Save(stamp, ImageFormat.Png);
                outer.Dispose();
            }
            else
            {
                fullSize.Save(stamp, ImageFormat.Png);
            }

            fullSize.Dispose();
        }
        else
        {
            // With a zero or negative side, no image is drawn and the returned stream stays empty.
            ErrorReporter2.Report("GALNORAS.SIGNATURE.STAMP.VALIDATION.ZEROSIZE");
        }

        return stamp;
    }

    private Image CreateInnerStampForTransparentBackground(StampSignOptions stampOptions, Rectangle outerRectangle, out StampLayout signRectangle)
    {
        Image innerImage;
        int min = Math.Min(outerRectangle.Width, outerRectangle.Height);
        // Example: a 300x200 stamp has min 200, so the factor is ceil(1000/200) = 5 and drawing
        // happens on a bitmap scaled by 5; min 400 gives ceil(2.5) = 3, and 1000 or more keeps 1.
        var resizeFactor = (min < MinInnerSize) ? Math.Ceiling(MinInnerSize / (double)min) : 1;

        while (true)
        {
            int width = StampLayout2.ScaleInt(outerRectangle.Width, resizeFactor);
            int height = StampLayout2.ScaleInt(outerRectangle.Height, resizeFactor);
            var image = new Bitmap(width, height, PixelFormat.Format32bppArgb);
            var graph = Graphics.FromImage(image);
            try
            {
                // The layout receives the outer rectangle and the factor; it is also handed back
                // through the out parameter so the background crop regions match it.
                signRectangle = new StampLayout(stampOptions, outerRectangle, resizeFactor);
                signRectangle.Draw(graph);
                graph.Save();
            }
            finally
            {
                if (graph != null)
                {
                    ((IDisposable)graph).Dispose();
                }
            }

            // Without scaling, the bitmap is used as is; both paths leave the loop on the first
            // pass.
            if (resizeFactor.Equals(1))
            {
                innerImage = image;

                break;
            }

            // The bitmap goes through PNG so that SelneNo can resample it down to the outer
            // size.
            using (var innerStream = new MemoryStream())
            {
                image.Save(innerStream, ImageFormat.Png);
                image.Dispose();
                StreamHelper.RewindIfSeekable(innerStream);

                using (var innerImageData = ImageLoader4.LoadImage(innerStream))
                {
                    // Resampling to the outer size lets the inner image line up with the
                    // background when it is drawn at (0, 0).
                    innerImageData.Resize(outerRectangle.Width, outerRectangle.Height, ResizeType.HighQualityResample);

                    using (var imageStream = new MemoryStream())
                    {
                        innerImageData.Save(imageStream);
                        StreamHelper.RewindIfSeekable(imageStream);
                        using (var loadedImage = Image.FromStream(imageStream))
                        {
                            // Copying into a new Bitmap lets the image outlive the stream it was
                            // loaded from, which is disposed right after.
                            innerImage = new Bitmap(loadedImage);
                        }

                        break;
                    }
                }
            }

        }

        return innerImage;
    }

    private Image CreateStampForTransparentBackground(SignOptions options, StampSignOptions stampOptions, Rectangle outerRectangle, StampLayout middleRectangle)
    {
        var baseStamp = base.CreateSignedStream(options);
        Image backgroundImag = null;

        // The background bitmap exists only when there is something to paint; otherwise null is
        // returned and the opacity step below is skipped.
        if (stampOptions.GetBackgroundColor() != Color.Transparent || baseStamp != null || stampOptions.GetBackgroundBrush() != null)
        {
            backgroundImag = new Bitmap(outerRectangle.Width, outerRectangle.Height, PixelFormat.Format32bppArgb);
            var graph = Graphics.FromImage(backgroundImag);

            try
            {
                var helper = new CropRegions();
                // Crop regions are computed only when either crop type is set; each use below
                // checks the region for null first.
                if (stampOptions.BackgroundColorCropType != StampBackgroundCropType.None ||
                    stampOptions.BackgroundImageCropType != StampBackgroundCropType.None)
                {
                    helper.Calculate(stampOptions, middleRectangle, outerRectangle);
                }

                if (stampOptions.GetBackgroundColor() != Color.Transparent || stampOptions.GetBackgroundBrush() != null)
                {
                    if (stampOptions.BackgroundColorCropType != StampBackgroundCropType.None || stampOptions.GetBackgroundBrush() != null)
                    {
                        // OuterArea and MiddleArea both start by limiting the fill to the outer
                        // region; MiddleArea then clears the inner region, leaving a ring between
                        // the two.
                        if (stampOptions.BackgroundColorCropType == StampBackgroundCropType.OuterArea ||
                            stampOptions.BackgroundColorCropType == StampBackgroundCropType.MiddleArea)
                        {
                            if (helper.OuterRegion != null)
                            {
                                graph.SetClip(helper.OuterRegion);
                            }
                        }

                        if (stampOptions.BackgroundColorCropType == StampBackgroundCropType.InnerArea)
                        {
                            if (helper.InnerRegion != null)
                            {
                                graph.SetClip(helper.InnerRegion);
                            }
                        }

                        // A brush takes precedence over the plain colour; it gets the outer width
                        // and height and fills the whole rectangle, so the clip alone decides what
                        // is painted.
                        if (stampOptions.GetBackgroundBrush() != null)
                        {
                            var brush =
                                stampOptions.GetBackgroundBrush().CreateBrush(stampOptions.GetSignatureSettings(),
                                    outerRectangle.Width,
                                    outerRectangle.Height);
                            graph.FillRectangle(brush, 0, 0, outerRectangle.Width, outerRectangle.Height);
                            brush.Dispose();
                        }
                        else
                        {
                            graph.Clear(stampOptions.GetBackgroundColor());
                        }

                        if (stampOptions.BackgroundColorCropType == StampBackgroundCropType.MiddleArea)
                        {
                            if (helper.InnerRegion != null)
                            {
                                graph.SetClip(helper.InnerRegion);
                                // Clear paints only inside the clip, so this cuts the inner region
                                // back to transparent.
                                graph.Clear(Color.Transparent);
                            }
                        }

                        // The clip is reset so the base image step starts from the whole bitmap.
                        if (stampOptions.BackgroundColorCropType != StampBackgroundCropType.None)
                        {
                            graph.ResetClip();
                        }
                    }
                    else
                    {
                        // With no crop type and no brush, the whole bitmap is filled with the
                        // colour.
                        graph.Clear(stampOptions.GetBackgroundColor());
                    }
                }

                if (baseStamp != null)
                {
                    using (var baseBitmap = new Bitmap(baseStamp))
                    {
                        if (baseBitmap.Width > 0 && baseBitmap.Height > 0)
                        {
                            // The base image is centred: in a 400x200 stamp, a 300x100 image lands
                            // at (50, 50); a larger image gets negative offsets and is cut at the
                            // edges.
                            var drawPosition = new Point((outerRectangle.Width - baseBitmap.Width) / 2,
                                (outerRectangle.Height - baseBitmap.Height) / 2);
                            if (stampOptions.BackgroundImageCropType == StampBackgroundCropType.OuterArea ||
                                stampOptions.BackgroundImageCropType == StampBackgroundCropType.MiddleArea)
                            {
                                if (helper.OuterRegion != null)
                                {
                                    graph.SetClip(helper.OuterRegion);
                                }
                            }

                            if (stampOptions.BackgroundImageCropType == StampBackgroundCropType.InnerArea)
                            {
                                if (helper.InnerRegion != null)
                                {
                                    graph.SetClip(helper.InnerRegion);
                                }
                            }

                            graph.DrawImage(baseBitmap, drawPosition);

                            if (stampOptions.BackgroundImageCropType == StampBackgroundCropType.MiddleArea)
                            {
                                if (helper.InnerRegion != null)
                                {
                                    var clearColor = stampOptions.GetBackgroundColor();
                                    // The inner region is repainted with the background colour, or
                                    // left transparent when the colour fill was also cut to
                                    // MiddleArea, so the image shows only in the ring.
                                    if (stampOptions.BackgroundColorCropType == StampBackgroundCropType.MiddleArea)
                                    {
                                        clearColor = Color.Transparent;
                                    }

                                    graph.SetClip(helper.InnerRegion);
                                    graph.Clear(clearColor);
                                }
                            }

                            if (stampOptions.BackgroundImageCropType != StampBackgroundCropType.None)
                            {
                                graph.ResetClip();
                            }
                        }
                    }
                }

                graph.Save();
            }
            finally
            {
                if (graph != null)
                {
                    ((IDisposable)graph).Dispose();
                }
            }
        }

        if (stampOptions.Background != null)
        {
            // When the background options ask for transparency, the layer is replaced by a copy at
            // that opacity and the original bitmap is disposed.
            if (TransparentSignatureRenderer.HasBackgroundTransparency(stampOptions.Background) && backgroundImag != null)
            {
                var opacity = TransparentSignatureRenderer.GetBackgroundOpacity(stampOptions.Background);
                var transparentImage = TransparentSignatureRenderer.SetImageOpacity(backgroundImag, opacity);
                backgroundImag.Dispose();
                backgroundImag = transparentImage;
            }
        }

        return backgroundImag;
    }

}
