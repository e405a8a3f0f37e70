/*
 * Saves a document as image output. The resolver entry point caches the options, layout, rendering
 * state and chain in fields, and the private helpers read those fields, so they rely on that entry
 * point having run first. It then writes either a multi-frame TIFF or a single image. For TIFF it
 * renders each selected page to a bitmap and feeds the bitmaps to a TIFF writer; otherwise one
 * renderer produces the whole image. Finally it returns the content type string for the chosen
 * format.
 */
using System;

using ZenbeMex;
using ZenbeMex.Saving;

internal sealed class ImageSaver2 : ISaveOptionsResolver
{
	public ImageSaver2()
	{
	}

	ZenbeMex.Saving.SaveOutputParameters ISaveOptionsResolver.SaveHtml(SaveContext d)
	{
		saveOptions = (ImageSaveOptions)d.saveOptions;
		Document sourceDocument = d.SourceDocument;
		layout = sourceDocument.GetLayout();
		renderingState = sourceDocument.GetRenderingState();
		chain = sourceDocument.GetChain();
		// The number of pages the page set selects, out of the layout's total page count.
		int num = saveOptions.PageSet.GetPageRanges().GetPageCount(layout.GetPageCount());
		// A multi-frame TIFF is written only when all three hold: the format is TIFF, more than
		// one page is selected, and the layout kind is TiffFrames. A one-page TIFF therefore goes
		// through SaveSingleImage.
		if (saveOptions.SaveFormat == SaveFormat.Tiff && num > 1 && saveOptions.PageLayout.GetKind() == PageLayoutKind.TiffFrames)
		{
			SaveMultiPageTiff(d.outputStream);
		}
		else
		{
			SaveSingleImage(d.outputStream);
		}
		return new SaveOutputParameters(GetContentType(saveOptions.SaveFormat));
	}

	private void SaveMultiPageTiff(System.IO.Stream d)
	{
		PageSet pageSet = saveOptions.PageSet;
		// This repeats the caller's page-count check and throws if fewer than two pages are
		// selected.
		if (pageSet.GetPageRanges().GetPageCount(layout.GetPageCount()) < 2)
		{
			throw new ArgumentOutOfRangeException(StringTable2.Lookup(-2076261748));
		}
		System.Collections.Generic.IEnumerator<int> enumerator = pageSet.GetPageRanges().GetPageIndices(layout.GetPageCount());
		// The first page is rendered on its own because Start takes the first bitmap. Later pages
		// go through AddPage, and each bitmap is disposed once it has been handed over.
		enumerator.MoveNext();
		using (Bitmap2 bitmap = RenderPageBitmap(enumerator.Current))
		{
			using (MultiPageTiffWriter tiffWriter = new MultiPageTiffWriter())
			{
				tiffWriter.Start(d, saveOptions.GetTiffCompression(), saveOptions.GetBinarizationMethod(), saveOptions.ThresholdForFloydSteinbergDithering, saveOptions.GetPixelFormat(), bitmap, true);
				while (enumerator.MoveNext())
				{
					using (Bitmap2 nextBitmap = RenderPageBitmap(enumerator.Current))
					{
						tiffWriter.AddPage(nextBitmap);
					}
				}
				// Finish is called before the writer is disposed by the using block.
				tiffWriter.Finish();
			}
		}
	}

	private void SaveSingleImage(System.IO.Stream d)
	{
		Renderer renderer = PageRendererFactory.CreateRendererFromSources(saveOptions, layout, renderingState);
		BlockData blockData = renderer.Render();
		try
		{
			PageImageRenderer.RenderPage(blockData, blockData.GetBounds(), d, saveOptions, chain);
		}
		finally
		{
			// The finally block releases the rendered data even when rendering throws, unless the
			// renderer reports that it retains it.
			if (!renderer.IsRetained())
			{
				Renderer.Release(blockData);
			}
		}
	}

	private Bitmap2 RenderPageBitmap(int d)
	{
		BlockData blockData = RenderPageElement(d);
		return PageImageRenderer.RenderPage(blockData, blockData.GetBounds(), saveOptions, chain);
	}

	private BlockData RenderPageElement(int d)
	{
		BalloonLayoutElement page = layout[d];
		DocumentRenderer2 documentRenderer = new DocumentRenderer2();
		return documentRenderer.RenderToImage(page, renderingState);
	}

	private static string GetContentType(SaveFormat d)
	{
		switch (d)
		{
			case SaveFormat.Emf:
				return StringTable2.Lookup(-2076875671);
			case SaveFormat.Tiff:
				return StringTable2.Lookup(-2076875310);
			case SaveFormat.Png:
				return StringTable2.Lookup(-2076875770);
			case SaveFormat.Bmp:
				return StringTable2.Lookup(-2076875294);
			case SaveFormat.Jpeg:
				return StringTable2.Lookup(-2076875687);
			case SaveFormat.Gif:
				return StringTable2.Lookup(-2076875542);
			case SaveFormat.Eps:
				return StringTable2.Lookup(-2076874784);
			case SaveFormat.WebP:
				return StringTable2.Lookup(-2076874995);
			// Formats without a listed content type throw instead of returning a default.
			default:
				throw new System.InvalidOperationException(StringTable2.Lookup(-2076261700));
		}
	}

	private ZenbeMex.Saving.ImageSaveOptions saveOptions;

	private NodeLayoutTracker layout;

	private RenderingState renderingState;

	private IChainable chain;
}
