/*
 * Exports images and pages to a stream in the format named by GetFormatName, optionally through a
 * temporary file that is afterwards compressed into the output. Cached images are written through
 * the metafile record writer. Drawable elements and pages are rendered into a RectangleFrame whose
 * finalized image is saved. BeginExport stores the image so Paint, which only receives page data,
 * can copy its user data; Paint therefore needs BeginExport to have run first.
 */
using System.IO;
using System.Runtime.CompilerServices;
using ZenviNor;

internal sealed class PageSaver : TextPainterBase
{
	private CadRasterImage2 exportedImage;

	[SpecialName]
	protected override string GetFormatName()
	{
		return ResourceStrings2.GetString(-923565388);
	}

	/// <summary>
	/// Only CachedImage2 and DrawableElement inputs are exported directly; every other image type
	/// returns false.
	/// </summary>
	protected override bool CanExportDirectly(CadRasterImage2 image, ImageBase options)
	{
		if (!(image is CachedImage2))
		{
			return image is DrawableElement;
		}
		return true;
	}

	protected override bool IsMergedExport()
	{
		return true;
	}

	protected override void __n066ae8deed470977a86227b6(CadRasterImage2 image, Stream output, ImageBase options, Rectangle bounds)
	{
		Stream stream = output;
		string text = string.Empty;
		bool flag = false;
		// When the options toggle is enabled, output goes first to a randomly named temp file and
		// is then compressed into the caller's stream.
		if (((IToggle)options).GetEnabled())
		{
			text = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
			flag = true;
			stream = new FileStream(text, FileMode.Create);
		}
		try
		{
			if (image is CachedImage2 content)
			{
				// Without a temp file this rewinds the caller's own stream before writing.
				stream.Position = 0L;
				using (StreamContainer document = new StreamContainer(stream))
				{
					new MetafileRecordWriter2(document).Save(content);
				}
			}
			else if (image is DrawableElement)
			{
				RectangleFrame frame = new RectangleFrame(image.__n18bb25ccec122b23cebc0db1(), new Size(100, 100), new Size(1, 1));
				frame.SetTag(image.GetUserData());
				DrawableElement drawable = image as DrawableElement;
				WhiteColoredEntity layout = options.GetLoader() as WhiteColoredEntity;
				new ShapeRenderer10(drawable.BuildElement(layout), frame).Render();
				using (DrawableElement element = frame.GetFinalizedImage())
				{
					element.Save(stream);
				}
			}
			if (flag)
			{
				stream.Position = 0L;
				StreamCompression.Compress(stream, output, ResourceStrings2.GetString(-923693779));
			}
		}
		finally
		{
			// The caller's stream is never disposed here; only the temp stream is closed and its
			// file deleted, and any cleanup error is dropped so it cannot replace an exception
			// from the try block.
			try
			{
				if (stream != output)
				{
					stream.Dispose();
					File.Delete(text);
				}
			}
			catch
			{
			}
		}
	}

	protected override void BeginExport(CadRasterImage2 image, Stream output, ImageBase options, ImageExporter4.PageInfo page, Rectangle bounds, bool merged)
	{
		exportedImage = image;
	}

	protected override void Paint(ImageExporter4.PageInfo page, ToleranceValue tolerance, Stream output, ImageBase options, Rectangle bounds)
	{
		Stream stream = output;
		string text = string.Empty;
		bool flag = false;
		if (((IToggle)options).GetEnabled())
		{
			text = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
			flag = true;
			stream = new FileStream(text, FileMode.Create);
		}
		try
		{
			// The page frame takes its width and height from the tolerance's rounded scale and
			// rounded offset.
			RectangleFrame frame = new RectangleFrame(new Rectangle(0, 0, tolerance.GetRoundedScale(), tolerance.GetRoundedOffset()), new Size(100, 100), new Size(1, 1));
			frame.SetTag(exportedImage.GetUserData());
			new ShapeRenderer10(tolerance, frame).Render();
			using (DrawableElement element = frame.GetFinalizedImage())
			{
				element.Save(stream);
			}
			if (flag)
			{
				stream.Position = 0L;
				StreamCompression.Compress(stream, output, ResourceStrings2.GetString(-923693779));
			}
		}
		finally
		{
			try
			{
				if (stream != output)
				{
					stream.Dispose();
					File.Delete(text);
				}
			}
			catch
			{
			}
		}
	}
}
