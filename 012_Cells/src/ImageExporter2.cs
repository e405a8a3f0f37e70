/*
 * Renders a chart through a CellRangeRenderer into an image that is saved to a file, written to a
 * caller's stream, or returned as a Bitmap. Each entry point builds a SigningJob as the change
 * observer and passes size, target stream, format and options to CreateCanvas, which asks
 * ImageFactory for a fixed-mode image. The file and stream paths then call lpr on the canvas,
 * while RenderBitmap returns lps. The format comes from the options, or from Png, and a file's
 * extension may override it.
 */
using System;
using System.IO;
using System.Drawing;

internal sealed class ImageExporter2
{
	public static void SaveImageFile(string fileName, ChartData chart, CellRangeRenderer renderer, int width, int height)
	{
		Canvas canvas = null;
		// A null or empty file name returns without creating anything.
		if (!(fileName == string.Empty) && fileName != null)
		{
			ImageFormatCode format = ImageFormatCode.Png;
			format = ExportHelper.ExtensionToFormat(Path.GetExtension(fileName), format);
			ChangeObserver observer = new SigningJob(fileName, null, chart, renderer, width, height);
			// FileMode.Create replaces any existing file, and the finally block disposes the
			// stream even if rendering throws. If no canvas is created, an empty file is left
			// behind.
			FileStream fileStream = new FileStream(fileName, FileMode.Create);
			try
			{
				canvas = CreateCanvas(width, height, fileStream, format, null, observer);
				if (canvas != null)
				{
					canvas.lpr();
				}
			}
			finally
			{
				((IDisposable)fileStream).Dispose();
			}
		}
	}

	public static Bitmap RenderBitmap(RenderOptions5 options, ChartData chart, CellRangeRenderer renderer, int width, int height)
	{
		ImageFormatCode format = options.bneq();
		ChangeObserver observer = new SigningJob(options, chart, renderer, width, height);
		Canvas canvas = CreateCanvas(width, height, null, format, options, observer);
		if (canvas != null)
		{
			return canvas.lps();
		}
		return null;
	}

	public static void SaveImageFileFromSource(string fileName, RenderOptions5 options, ChartData chart, CellRangeRenderer renderer, int width, int height)
	{
		Canvas canvas = null;
		if (!(fileName == string.Empty) && fileName != null)
		{
			ImageFormatCode format = options.bneq();
			// The format from the options is the default, and the file extension may override it.
			format = ExportHelper.ExtensionToFormat(Path.GetExtension(fileName), format);
			ChangeObserver observer = new SigningJob(fileName, options, chart, renderer, width, height);
			FileStream fileStream = new FileStream(fileName, FileMode.Create);
			try
			{
				canvas = CreateCanvas(width, height, fileStream, format, options, observer);
				if (canvas != null)
				{
					canvas.lpr();
				}
			}
			finally
			{
				((IDisposable)fileStream).Dispose();
			}
		}
	}

	public static void WriteImageStream(Stream stream, RenderOptions5 options, ChartData chart, CellRangeRenderer renderer, int width, int height)
	{
		// The caller's stream is written to but not disposed here.
		if (stream != null)
		{
			ImageFormatCode format = options.bneq();
			ChangeObserver observer = new SigningJob(stream, options, chart, renderer, width, height);
			Canvas canvas = CreateCanvas(width, height, stream, format, options, observer);
			if (canvas != null)
			{
				canvas.lpr();
			}
		}
	}

	private static Canvas CreateCanvas(int width, int height, Stream stream, ImageFormatCode format, RenderOptions5 options, ChangeObserver observer)
	{
		// The format code is converted by BiffStreamReader.adlq, and a new FontFallbackResolver is
		// passed on every call.
		return ImageFactory.CreateImage(ImageFactory.ModeFixed, width, height, BiffStreamReader.adlq(format), options, stream, observer, new FontFallbackResolver());
	}
}
