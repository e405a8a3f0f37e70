/*
 * Creates the canvas an image is rendered onto, returning null when either size is not positive.
 * ModeFixed builds a metafile renderer for EMF and a GDI+ bitmap exporter for other formats. Any
 * other mode builds an ImageFileGraphics with its own text measurer. Bitmap canvases get a
 * GraphicsMeasurer on their Graphics through lpn, and a given observer receives the fixed-mode
 * canvas through SetHandler. CreateDefaultImage wraps this for PNG.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

internal sealed class ImageFactory
{
	internal static readonly int ModeFixed = 1;

	internal static readonly int ModeFit = 2;

	public static FontMetrics2 CreateNullSink()
	{
		return new GraphicsMeasurer();
	}

	public static Canvas CreateImage(int mode, int width, int height, ImageFormat format, RenderOptions5 options, Stream stream, ChangeObserver observer, RenderContext4 context)
	{
		if (width <= 0 || height <= 0)
		{
			return null;
		}
		if (mode == ModeFixed)
		{
			Canvas canvas = null;
			bool resampled = false;
			if (format.Equals(ImageFormat.Emf))
			{
				canvas = new MetafileRenderer(width, height, options, stream, observer, context);
			}
			else
			{
				Bitmap bitmap;
				Graphics graphics;
				float scaleX;
				float scaleY;
				// When bnck is set and the observer allows a retry, the bitmap keeps the requested
				// pixel size, and no resolution scaling or transform is applied.
				if (options != null && options.bnck && observer != null && observer.AllowRetry())
				{
					bitmap = new Bitmap(width, height);
					graphics = Graphics.FromImage(bitmap);
					using (SolidBrush backgroundBrush = new SolidBrush(Color.Empty))
					{
						graphics.FillRectangle(backgroundBrush, 0, 0, width, height);
					}
					canvas = new BitmapExporter(graphics, bitmap, format, options, stream, observer, context);
					canvas.lpn(new GraphicsMeasurer(graphics));
				}
				else
				{
					float screenDpi = UnitConverter3.msv();
					if (options != null)
					{
						if (options.bnck)
						{
							// With bnck set, each dimension is scaled by the bnej or bnek value
							// over the screen value, rounded to nearest. For example, width 400
							// with bnej 192 and screen 96 gives 800.
							width = (int)((float)width * options.bnej() / screenDpi + 0.5f);
							height = (int)((float)height * options.bnek() / screenDpi + 0.5f);
						}
					}
					// A 1x1 probe bitmap shows the default bitmap resolution. When bbyy is false
					// and that resolution differs from the screen value, the size is scaled by
					// screen over bitmap resolution; for example, 96 over 120 turns 500 into 400.
					// resampled then tells the transform below to compensate.
					Bitmap probe = new Bitmap(1, 1);
					if (!DateConverter3.bbyy((Image)probe))
					{
						if (probe.HorizontalResolution != screenDpi)
						{
							resampled = true;
							width = (int)((float)width * screenDpi / probe.HorizontalResolution + 0.5f);
							height = (int)((float)height * screenDpi / probe.VerticalResolution + 0.5f);
						}
					}
					Bitmap target = new Bitmap(width, height);
					if (observer != null && observer.AllowRetry() && observer is Shape2)
					{
						Shape2 shape = (Shape2)(object)observer;
						// For a shape observer, the source image's property items are copied onto
						// the target bitmap. A missing or empty source disposes both bitmaps and
						// returns null. Errors while reading the image are swallowed, so the
						// bitmap simply lacks those items.
						Stream source = ExportHelper.OpenSourceStream(shape.model);
						if (source == null || source.Length == 0L)
						{
							if (source != null)
							{
								source.Dispose();
							}
							probe.Dispose();
							target.Dispose();
							return null;
						}
						try
						{
							using (Image image = System.Drawing.Image.FromStream(source))
							{
								if (image.PropertyIdList.Length != 0)
								{
									PropertyItem[] propertyItems = image.PropertyItems;
									foreach (PropertyItem value in propertyItems)
									{
										target.SetPropertyItem(value);
									}
								}
							}
						}
						catch
						{
						}
						finally
						{
							source.Dispose();
						}
					}
					graphics = Graphics.FromImage(target);
					scaleX = 1f;
					scaleY = 1f;
					// Builds one transform from both size adjustments, so drawing in the original
					// units fills the resized bitmap.
					if (options != null && options.bnck)
					{
						scaleX *= options.bnej() / graphics.DpiX;
						scaleY *= options.bnek() / graphics.DpiY;
					}
					if (resampled)
					{
						scaleX *= screenDpi / probe.HorizontalResolution;
						scaleY *= screenDpi / probe.VerticalResolution;
					}
					probe.Dispose();
					graphics.ScaleTransform(scaleX, scaleY);
					// JPEG has no transparency, so it gets a white background; other formats are
					// filled with Color.Empty.
					if (format == ImageFormat.Jpeg)
					{
						using (SolidBrush backgroundBrush = new SolidBrush(Color.White))
						{
							graphics.FillRectangle(backgroundBrush, 0, 0, width, height);
						}
					}
					else
					{
						using (SolidBrush backgroundBrush = new SolidBrush(Color.Empty))
						{
							graphics.FillRectangle(backgroundBrush, 0, 0, width, height);
						}
					}
					canvas = new BitmapExporter(graphics, target, format, options, stream, observer, context);
					canvas.lpn(new GraphicsMeasurer(graphics));
				}
			}
			if (observer != null)
			{
				observer.SetHandler(canvas);
			}
			return canvas;
		}
		ImageFileGraphics fileGraphics = new ImageFileGraphics(width, height, format, options, stream, observer, context);
		fileGraphics.lpn(new TextMeasurer5(fileGraphics));
		return fileGraphics;
	}

	public static Canvas CreateDefaultImage(int width, int height, RenderOptions5 options)
	{
		if (options == null)
		{
			options = new RenderOptions5();
			options.bnef(ImageFormatCode.Png);
		}
		return CreateImage(ModeFixed, width, height, ImageFormat.Png, options, null, null, new FontFallbackResolver());
	}
}
