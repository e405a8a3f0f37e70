/*
 * Draws a vector document onto an existing image. It first merges the options into SVG
 * rasterization settings and picks a scale, then resizes the page when the scale is not 1, and
 * finally clears and draws the page through a Graphics session.
 */
using System;
using SelneNo;
using SelneNo.ImageOptions;

internal sealed class VectorRasterizer3
{
    public static void RasterizeToImage(PaperSettings document, Image page, VectorRasterizationOptions options)
    {
        TraceHub.TraceFormat("RasterizeToImage", LogLevel.Info, new object[] { document, page, options });

        // Other option types are copied into new SVG options, and null options leave all defaults.
        var svgRasterizationOptions = options as SvgRasterizationOptions;

        if (svgRasterizationOptions == null)
        {
            svgRasterizationOptions = new SvgRasterizationOptions();
            if (options != null)
            {
                options.CopyTo(svgRasterizationOptions);
            }
        }

        var backgroundColor = Color.White;
        var scaleX = 1f;
        var scaleY = 1f;
        var textRenderingHint = TextRenderingHint.AntiAlias;
        var smoothingMode = SmoothingMode.Default;
        
        // An explicit scale takes priority over a ratio from the page size. For example, PageWidth
        // 800 on a 400-wide page gives a horizontal scale of 2.
        if (options != null)
        {
            if (svgRasterizationOptions.ScaleX > 0)
            {
                scaleX = svgRasterizationOptions.ScaleX;
            }
            else if (options.PageWidth > 0)
            {
                scaleX = options.PageWidth / page.Width;
            }

            if (svgRasterizationOptions.ScaleY > 0)
            {
                scaleY = svgRasterizationOptions.ScaleY;
            }
            else if (options.PageHeight > 0)
            {
                scaleY = options.PageHeight / page.Height;
            }
            
            backgroundColor = options.BackgroundColor;
            textRenderingHint = options.TextRenderingHint;
            smoothingMode = options.SmoothingMode;
        }

        var renderer = new dcb();
        // Resizes only when a scale differs from 1. For example, a width of 400 at scale 1.5
        // rounds to 600.
        if (scaleX != 1f || scaleY != 1f)
        {
            page.Resize((int)Math.Round(page.Width * scaleX), (int)Math.Round(page.Height * scaleY));
        }

        var graphics = new Graphics(page);
        graphics.BeginUpdate();
        graphics.TextRenderingHint = textRenderingHint;
        graphics.SmoothingMode = smoothingMode;
        graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
        graphics.CompositingQuality = CompositingQuality.AssumeLinear;
        try
        {
            graphics.Clear(backgroundColor);
            renderer.FitScale(document, ImagingConverter.ToImagingSizeF(new System.Drawing.SizeF(document.GetSize().Width, document.GetSize().Height)), graphics, 0, 0, document.GetWidth() * scaleX, document.GetHeight() * scaleY);
        }
        finally
        {
            graphics.EndUpdate();
        }
    }

    /// <summary>
    /// Throws ArgumentNullException for null and otherwise returns the document's pixel width and
    /// height.
    /// </summary>
    public static Size GetPageSize(PaperSettings document)
    {
        if (document == null)
        {
            throw new ArgumentNullException(nameof(document));
        }
        return new Size(document.GetPixelWidth(), document.GetPixelHeight());
    }
}
