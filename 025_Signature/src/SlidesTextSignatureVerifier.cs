/*
 * Checks whether a presentation's slides hold an auto shape whose text equals the requested text.
 * Verify picks the pages, folds each VerifySlide result into the options' valid flag and raises
 * progress once per page.
 */
using System.Collections.Generic;
using Aspose.Slides;
using GalnoRas.Signature.Options;

internal sealed class SlidesTextSignatureVerifier : SingletonBase<SlidesTextSignatureVerifier>, ITextVerifier
{
	public SlidesTextSignatureVerifier()
	{
	}

	private bool VerifySlide(SlidesVerifyTextOptions options, ISlide slide)
	{
		// Null or empty search text fails the slide.
		bool result = !string.IsNullOrEmpty(options.Text);
		if (result)
		{
			bool flag = false;
			foreach (IShape item in slide.Shapes)
			{
				// Only exact equality with the frame's full text counts.
				if (item is IAutoShape autoShape && autoShape.TextFrame != null && autoShape.TextFrame.Text == options.Text)
				{
					flag = true;
					break;
				}
			}
			result = flag;
		}
		return result;
	}

	public bool Verify(VerifyOptionsHolder holder, VerifyOptions verifyOptions)
	{
		Presentation presentation = ((PresentationSource)(object)holder).GetPresentation();
		SlidesVerifyTextOptions slidesVerifyTextOptions = verifyOptions as SlidesVerifyTextOptions;
		if (presentation != null && slidesVerifyTextOptions != null)
		{
			List<int> pageNumbers = slidesVerifyTextOptions.GetPageNumbers(presentation.Slides.Count);
			if (pageNumbers != null && pageNumbers.Count > 0)
			{
				// With a page selection the flag starts true and every slide must match; without
				// one it starts false and one match suffices.
				slidesVerifyTextOptions.SetValid(slidesVerifyTextOptions.HasPageSelection());
				foreach (int pageNumber in pageNumbers)
				{
					// Settled outcomes skip later slides: without a selection, a match on page 2
					// of 1–3 leaves page 3 unchecked.
					bool check = (slidesVerifyTextOptions.HasPageSelection() && slidesVerifyTextOptions.IsValid)
						|| (!slidesVerifyTextOptions.HasPageSelection() && !slidesVerifyTextOptions.IsValid);
					slidesVerifyTextOptions.SetValid(check
						? VerifySlide(slidesVerifyTextOptions, presentation.Slides[pageNumber - 1])
						: slidesVerifyTextOptions.IsValid);
					holder.RaiseProgress();
				}
			}
			return slidesVerifyTextOptions.IsValid;
		}
		return false;
	}
}
