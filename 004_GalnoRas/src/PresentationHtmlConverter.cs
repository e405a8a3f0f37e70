/*
 * Builds HTML export options for a presentation with a responsive formatter, removal of cropped
 * picture areas, and the hidden-slides setting taken from the source load options.
 */
using Aspose.Slides;
using Aspose.Slides.Export;
using GalnoRas.Conversion.Options.Convert;
using GalnoRas.Conversion.Options.Load;

internal sealed class PresentationHtmlConverter : LoadConverterBase<Presentation, HtmlOptions>
{
	public override HtmlOptions ConvertItem(Presentation presentation, QuavaLioptions quavaLioptions)
	{
		ResponsiveHtmlController controller = new ResponsiveHtmlController();
		HtmlOptions h = new HtmlOptions
		{
			DeletePicturesCroppedAreas = true,
			HtmlFormatter = HtmlFormatter.CreateCustomFormatter(controller)
		};
		// Without presentation-specific load options, a fresh default instance supplies
		// ShowHiddenSlides.
		PresentationLoadOptions loadOptions = SourceLoadOptions is PresentationLoadOptions ? (PresentationLoadOptions)SourceLoadOptions : new PresentationLoadOptions();
		h.ShowHiddenSlides = loadOptions.ShowHiddenSlides;
		return h;
	}
}
