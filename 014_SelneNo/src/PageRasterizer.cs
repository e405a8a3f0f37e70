/*
 * Draws a page onto an image. The options set the scale, the background, the text hint and the
 * smoothing mode. The image is resized when either scale differs from 1, then cleared and drawn
 * with the page fitted into the scaled page size. With no options the page is drawn at scale 1 on
 * white with antialiased text.
 */
using System;
using SelneNo;
using SelneNo.ImageOptions;
using Aspose.Rendering;

internal sealed class PageRasterizer
{
	public PageRasterizer()
	{
	}

	public static void RasterizePage(GarmenixPage page, Image image, VectorRasterizationOptions options)
	{
		Log2.Trace(StringTable.GetString(1522938271), LogLevel.Debug, new object[3] { page, image, options });
		Graphics graphics;
		// Options of any other type are copied into new SVG options, so ScaleX and ScaleY can be
		// read from one place.
		if (!(options is SvgRasterizationOptions svgOptions))
		{
			svgOptions = new SvgRasterizationOptions();
			options?.CopyTo(svgOptions);
		}
		float scaleX;
		float scaleY;
		Color backgroundColor = Color.White;
		scaleX = 1f;
		scaleY = 1f;
		SmoothingMode smoothingMode = SmoothingMode.Default;
		TextRenderingHint textRenderingHint = TextRenderingHint.AntiAlias;
		if (options != null)
		{
			// A positive explicit scale wins; otherwise the page width is divided by the image
			// width, so PageWidth 800 on an image 400 wide gives 2, and the resize below makes the
			// image 800 wide.
			if (svgOptions.ScaleX > 0f)
			{
				scaleX = svgOptions.ScaleX;
			}
			else if (options.PageWidth > 0f)
			{
				scaleX = options.PageWidth / (float)image.Width;
			}
			if (svgOptions.ScaleY > 0f)
			{
				scaleY = svgOptions.ScaleY;
			}
			else if (options.PageHeight > 0f)
			{
				scaleY = options.PageHeight / (float)image.Height;
			}
			backgroundColor = options.BackgroundColor;
			textRenderingHint = options.TextRenderingHint;
			smoothingMode = options.SmoothingMode;
		}
		GraphicsRenderer renderer = new GraphicsRenderer();
		if (scaleX != 1f || scaleY != 1f)
		{
			image.Resize((int)Math.Round((double)((float)image.Width * scaleX)), (int)Math.Round((double)((float)image.Height * scaleY)));
		}
		graphics = new Graphics(image);
		graphics.BeginUpdate();
		graphics.TextRenderingHint = textRenderingHint;
		graphics.SmoothingMode = smoothingMode;
		graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
		graphics.CompositingQuality = CompositingQuality.AssumeLinear;
		try
		{
			graphics.Clear(backgroundColor);
			renderer.FitNodeScale(page, DrawingTypeConverter.ToImagingSize(new System.Drawing.SizeF(page.GetBounds().Width, page.GetBounds().Height)), graphics, 0f, 0f, page.GetWidth() * scaleX, page.GetHeight() * scaleY);
		}
		finally
		{
			// EndUpdate sits in finally, so the update begun above is closed even when clearing or
			// drawing throws.
			graphics.EndUpdate();
		}
	}

	public static Size GetPageSize(GarmenixPage page)
	{
		if (page == null)
		{
			throw new ArgumentNullException(StringTable.GetString(1522537671));
		}
		return new Size(page.GetPixelWidth(), page.GetPixelHeight());
	}
}
