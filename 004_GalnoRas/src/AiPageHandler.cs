/*
 * Loads an Illustrator image through Aspose.PSD as a single-page viewer document, reports its
 * orientation from width and height, and describes it as one page of the image's size. The other
 * methods read the document that LoadDocument stores. Load errors caused by bad input become a
 * corrupted-file viewer error.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Aspose.PSD;
using Aspose.PSD.ImageOptions;
using Aspose.PSD.Sources;
using Aspose.PSD.CoreExceptions;
using Aspose.PSD.FileFormats.Ai;
using GalnoRas.Viewer;
using GalnoRas.Viewer.Exceptions;
using GalnoRas.Viewer.Options;
using GalnoRas.Viewer.Results;
using LoadOptions = GalnoRas.Viewer.Options.LoadOptions;

internal sealed class AiPageHandler : DocumentLoader7<AiImage>
{
	public PageInfo2 GetOrientation()
	{
		// Equal sides pass both checks and give Square, so 800×600 is Landscape, 600×600 is Square
		// and 600×800 is Portrait.
		if (((Image)GetDocument()).Width >= ((Image)GetDocument()).Height)
		{
			if (((Image)GetDocument()).Width <= ((Image)GetDocument()).Height)
			{
				return PageInfo2.Square;
			}
			return PageInfo2.Landscape;
		}
		return PageInfo2.Portrait;
	}

	protected override int __na2a5b52421fcb46f0bbadd58()
	{
		return 1;
	}

	protected override void LoadDocument(LoadOptions options, BaseViewOptions viewOptions, CancellationToken cancel)
	{
		try
		{
			// When this guard holds, a blank 32-bit 300×300 image over an in-memory stream is
			// stored instead of the file's contents.
			if (UnitScale.Points.Validate() && ((((150 << 18) | 14) ^ 5) & NativeInvoker.InvokeInt(typeof(Metered).FullName)) << 2 != 4194340)
			{
				BmpOptions bmpOptions = new BmpOptions();
				bmpOptions.BitsPerPixel = 32;
				bmpOptions.Source = new StreamSource(new MemoryStream());
				SetDocument(Image.Create(bmpOptions, 300, 300) as AiImage);
				return;
			}
			SetDocument(ImageLoader6.LoadImage(GetDocumentStream(), LicenseLoader2.HasBaseLicense(), ProductInfo5.GetInstance4().GetEvaluationNotice()) as AiImage);
		}
		catch (ArgumentException)
		{
			// Argument and image errors from loading both surface as the same corrupted-file
			// error, and any other exception passes through.
			throw new GalnoRasViewerException(ErrorMessages.FileCorrupted());
		}
		catch (ImageException)
		{
			throw new GalnoRasViewerException(ErrorMessages.FileCorrupted());
		}
	}

	public override void ViewDocument(BaseViewOptions viewOptions)
	{
		if (!string.IsNullOrEmpty(viewOptions.DefaultFontName))
		{
			FontSettings.DefaultFontName = viewOptions.DefaultFontName;
		}
	}

	protected override ViewInfo CreateViewInfo(CancellationToken cancel)
	{
		List<Page> list = new List<Page>();
		list.Add(new Page(1, true, ((Image)GetDocument()).Width, ((Image)GetDocument()).Height));
		return new ViewInfo(FileType(), list);
	}
}
