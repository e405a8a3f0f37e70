using Aspose.Slides;

internal sealed class SlideExtractor : IStreamProcessor
{
	/// <summary>
	/// Moves the selected slide to the target position, removes encryption, trims the slides
	/// and saves the presentation in the requested format.
	/// </summary>
	public System.IO.Stream Process(System.IO.Stream source, SizedNode options)
	{
		Dimensions4 dimensions = new Dimensions4(options.GetPayload(), options.GetName());
		using (PresentationLoader7 presentation = new PresentationLoader7(source, dimensions, true))
		{
			// Width and height are 1-based positions: width picks the slide and height gives its
			// new place. Width 3 and height 1 move the third slide to the front.
			ISlide slide = presentation.arfk.Slides[options.GetWidth() - 1];
			
			presentation.arfk.Slides.Reorder(options.GetHeight() - 1, slide);
			presentation.arfk.ProtectionManager.RemoveEncryption();
			PresentationHelper.TrimSlides(presentation.arfk);
			presentation.arfk.ProtectionManager.RemoveEncryption();
			
			return PresentationHelper.SaveToStream(presentation.arfk, options.GetPayload());
		}
	}
}
