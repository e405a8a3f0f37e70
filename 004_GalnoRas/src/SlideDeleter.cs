/*
 * Loads a presentation from the stream with the given file type and password, deletes the
 * requested slides, removes encryption, trims the slides and saves to a new stream; the loader is
 * disposed even on failure.
 */
using System;
using System.IO;

internal sealed class SlideDeleter : FormatHandler
{
	public Stream RemoveWorksheets(Stream fileStream, MergeInput options)
	{
		Dimensions4 dimensions = new Dimensions4(options.GetFileType(), options.GetPassword());
		PresentationLoader7 loader = new PresentationLoader7(fileStream, dimensions, true);
		try
		{
			options.GetPageNumbers().Sort();
			for (int i = options.GetPageNumbers().Count - 1; i >= 0; i--)
			{
				int pageNumber = options.GetPageNumbers()[i];
				// After sorting, a page number equal to the next one is skipped, so [2, 5, 5]
				// deletes slide 5 once; working from the end keeps lower indexes valid.
				if (i + 1 < options.GetPageNumbers().Count && options.GetPageNumbers()[i + 1] == pageNumber)
					continue;
				loader.Presentation.Slides.RemoveAt(pageNumber - 1);
			}
			loader.Presentation.ProtectionManager.RemoveEncryption();
			PresentationHelper.TrimSlides(loader.Presentation);
			return PresentationHelper.SaveToStream(loader.Presentation, options.GetFileType());
		}
		finally
		{
			((IDisposable)loader).Dispose();
		}
	}
}
