/*
 * Produces a new TIFF stream in which the current annotation version is drawn onto the frames of a
 * source TIFF. WriteAnnotatedTiff loads the image and lets CreateFramePages trim its frames, by
 * page range or to annotated pages, passing the annotation list to PageSorter along the way. It
 * then copies every remaining frame as the default output. Each frame is reloaded as its own image
 * and given every watermark plus the annotations whose zero-based page number equals its index.
 * Frames with such annotations are passed through DrawAnnotations. The annotation list is shared
 * and changed in place by trimming, by page collection and by the versions update during drawing.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using SelneNo.FileFormats.Tiff;
using GalnoRas.Annotation.Exceptions;
using GalnoRas.Annotation.Models;
using GalnoRas.Annotation.Models.AnnotationModels;
using GalnoRas.Annotation.Options;
using GalnoRas.Annotation.Projects.Images.Models;

/// <summary>
/// Class, which draws annotations onto the frames of a TIFF image.
/// </summary>
internal sealed class AnnotatedTiffWriter
{
	#region Members

	private readonly CultureInfo culture;
	private readonly ICultureFormatter cultureFormatter;
	private readonly AnnotationProcessor<SelneNo.Image> annotationProcessor;

	#endregion

	#region Constructors

	/// <summary>
	/// Class constructor.
	/// </summary>
	/// <param name="culture">Culture for error messages.</param>
	/// <param name="cultureFormatter">Formatter for localized messages.</param>
	/// <param name="annotationProcessor">Processor that draws annotations onto an image.</param>
	public AnnotatedTiffWriter(CultureInfo culture, ICultureFormatter cultureFormatter, AnnotationProcessor<SelneNo.Image> annotationProcessor)
	{
		this.culture = culture;
		this.cultureFormatter = cultureFormatter;
		this.annotationProcessor = annotationProcessor;
	}

	#endregion

	#region Methods

	/// <summary>
	/// Draws the annotations of the current version onto the TIFF document.
	/// </summary>
	/// <param name="document">Source TIFF document.</param>
	/// <param name="saveOptions">Options for page range and annotated pages.</param>
	/// <param name="versions">Annotation versions.</param>
	/// <returns>Stream with the annotated TIFF image.</returns>
	internal Stream WriteAnnotatedTiff(GalnoRas.Annotation.Document document, SaveOptions saveOptions, VersionsList versions)
	{
		using (TiffImage tiffImage = (TiffImage)ImageLoader9.bvea(document.Stream))
		{
			List<AnnotationBase> annotations = versions.GetVersion(versions.Version);
			// CreateFramePages runs first because it removes frames from tiffImage; the frames
			// array and every FramePage number then index the trimmed frame list.
			List<FramePage> framePages = CreateFramePages(tiffImage, annotations, saveOptions);
			List<WatermarkAnnotation> watermarks = GetWatermarks(annotations);

			// Each slot starts as an unmodified copy, so frames with nothing to draw pass through
			// unchanged.
			TiffFrame[] frames = new TiffFrame[tiffImage.Frames.Length];
			for (int i = 0; i < tiffImage.Frames.Length; i++)
			{
				frames[i] = TiffFrame.CopyFrame(tiffImage.Frames[i]);
			}

			foreach (FramePage framePage in framePages)
			{
				List<AnnotationBase> pageAnnotations = new List<AnnotationBase>();
				using (TiffImage frameImage = (TiffImage)VersionImageHelper.LoadVersionImage(new GalnoRas.Annotation.Document(framePage.GetStream()), versions))
				{
					framePage.FrameImage = frameImage;
					// Every watermark goes on every page, ahead of that page's own annotations.
					if (watermarks.Count > 0)
					{
						AddWatermarks(pageAnnotations, watermarks);
					}

					CollectPageAnnotations(framePage, annotations, pageAnnotations);
					if (pageAnnotations.Count > 0)
					{
						framePage.StreamToImage(DrawAnnotations(framePage.FrameImage, document, versions, pageAnnotations));
						// Only the first frame of the redrawn page image replaces the slot at the
						// page's index.
						frames[framePage.FrameNumber] = TiffFrame.CopyFrame(framePage.FrameImage.Frames[0]);
					}
				}
			}

			MemoryStream result = new MemoryStream();
			using (TiffImage outputImage = ImageLoader9.bvea(frames))
			{
				outputImage.Save(result);
			}

			result.Position = 0L;
			return result;
		}
	}

	/// <summary>
	/// Draws the annotations onto one page and returns the re-encoded stream produced by
	/// EmbedAnnotations. The page is first saved with options taken from the original document
	/// stream and then reloaded. This way the pixels read before and after Process come from images
	/// encoded the same way, and FindChangedBlocks compares those two arrays. Any failure becomes
	/// an AnnotatorException with a localized message and the original exception as inner
	/// exception.
	/// </summary>
	private Stream DrawAnnotations(SelneNo.Image image, GalnoRas.Annotation.Document document, VersionsList versions, List<AnnotationBase> annotations)
	{
		try
		{
			Stream resultStream = new MemoryStream();
			SelneNo.ImageOptionsBase imageOptions = VersionImageHelper.GetImageOptions(document.Stream);
			byte[] originalPixels;
			using (Stream sourceStream = new MemoryStream())
			{
				image.Save(sourceStream, imageOptions);
				sourceStream.Seek(0L, SeekOrigin.Begin);
				using (SelneNo.Image sourceImage = ImageLoader9.bvea(sourceStream))
				{
					using (System.Drawing.Bitmap sourceBitmap = (sourceImage as SelneNo.RasterImage).ToBitmap())
					{
						originalPixels = ImageBlockHelper.ReadPixelBytes(sourceBitmap);
					}
					annotationProcessor.Process(sourceImage, annotations, Array.Empty<object>());
					sourceImage.Save(resultStream, imageOptions);
				}
			}

			resultStream.Seek(0L, SeekOrigin.Begin);
			byte[] annotatedPixels;
			using (SelneNo.Image annotatedImage = ImageLoader9.bvea(resultStream))
			{
				using (System.Drawing.Bitmap annotatedBitmap = (annotatedImage as SelneNo.RasterImage).ToBitmap())
				{
					annotatedPixels = ImageBlockHelper.ReadPixelBytes(annotatedBitmap);
				}
			}

			resultStream.Seek(0L, SeekOrigin.Begin);
			// ReplaceLastVersion runs before EmbedAnnotations, which receives the same versions
			// list.
			versions.ReplaceLastVersion(annotations);
			return AnnotationXmpWriter.GetInstance().EmbedAnnotations(resultStream, versions, ImageBlockHelper.FindChangedBlocks(originalPixels, annotatedPixels), annotations);
		}
		catch (Exception exception)
		{
			throw new AnnotatorException(cultureFormatter.LocalizeWithCulture("CANNOT.ADD.ANNOTATIONS.TO.IMAGE", culture), exception);
		}
	}

	private List<WatermarkAnnotation> GetWatermarks(List<AnnotationBase> annotations)
	{
		List<WatermarkAnnotation> watermarks = new List<WatermarkAnnotation>();
		foreach (AnnotationBase annotation in annotations)
		{
			if (annotation.Type != AnnotationType.Watermark)
			{
				continue;
			}

			watermarks.Add(annotation as WatermarkAnnotation);
		}

		return watermarks;
	}

	private void AddWatermarks(List<AnnotationBase> pageAnnotations, List<WatermarkAnnotation> watermarks)
	{
		foreach (WatermarkAnnotation watermark in watermarks)
		{
			pageAnnotations.Add(watermark);
		}
	}

	/// <summary>
	/// An annotation with no page number is set to 0 in place, so it is drawn on the first frame
	/// and keeps that value for later pages and calls.
	/// </summary>
	private void CollectPageAnnotations(FramePage framePage, List<AnnotationBase> annotations, List<AnnotationBase> pageAnnotations)
	{
		foreach (AnnotationBase annotation in annotations)
		{
			if (annotation.Type == AnnotationType.Watermark)
			{
				continue;
			}

			if (!annotation.PageNumber.HasValue)
			{
				annotation.PageNumber = 0;
			}

			if (framePage.FrameNumber == annotation.PageNumber.Value)
			{
				pageAnnotations.Add(annotation);
			}
		}
	}

	private void ApplyPageRange(TiffImage image, SaveOptions saveOptions, List<AnnotationBase> annotations)
	{
		// Nothing is trimmed unless the image has at least LastPage frames; with 3 frames and
		// LastPage 5 the range is ignored.
		if (image.Frames.Length >= saveOptions.LastPage)
		{
			PageSorter pageSorter = new PageSorter();
			RemoveFramesOutsideRange(image, saveOptions.FirstPage, saveOptions.LastPage);
			pageSorter.FilterPages(annotations, saveOptions);
			if (annotations.Count > 0)
			{
				pageSorter.OffsetPageNumbers(annotations, saveOptions);
			}
		}
	}

	private void RemoveFramesOutsideRange(TiffImage image, int firstPage, int lastPage)
	{
		// Walking down from the last index keeps the indices not yet visited valid after each
		// RemoveFrame. Bounds are zero-based and inclusive: with 5 frames, FirstPage 1 and
		// LastPage 3, frames 4 and 0 are removed and the original frames 1 to 3 remain.
		for (int i = image.Frames.Length - 1; i >= 0; i--)
		{
			if (i < firstPage || i > lastPage)
			{
				image.RemoveFrame(i);
			}
		}
	}

	private void KeepAnnotatedFrames(List<AnnotationBase> annotations, TiffImage image)
	{
		PageSorter pageSorter = new PageSorter();
		List<int> pages = pageSorter.GetDistinctPages(annotations);
		// Frames whose index is not one of the distinct annotation pages are removed, again from
		// the end, before the annotations are renumbered against that same page list.
		for (int i = image.Frames.Length - 1; i >= 0; i--)
		{
			if (!pages.Contains(i))
			{
				image.RemoveFrame(i);
			}
		}

		pageSorter.RenumberPages(annotations, pages);
	}

	private List<FramePage> CreateFramePages(TiffImage image, List<AnnotationBase> annotations, SaveOptions saveOptions)
	{
		List<FramePage> framePages = new List<FramePage>();
		// A -1 in either bound, or a first page after the last, leaves the full frame range.
		if (saveOptions.FirstPage > -1 && saveOptions.LastPage > -1 && saveOptions.FirstPage <= saveOptions.LastPage)
		{
			ApplyPageRange(image, saveOptions, annotations);
		}

		// With an empty annotation list the frames are left as they are.
		if (saveOptions.OnlyAnnotatedPages && annotations.Count > 0)
		{
			KeepAnnotatedFrames(annotations, image);
		}

		for (int i = 0; i < image.Frames.Length; i++)
		{
			framePages.Add(new FramePage(i, TiffFrame.CopyFrame(image.Frames[i])));
		}

		return framePages;
	}

	#endregion
}
