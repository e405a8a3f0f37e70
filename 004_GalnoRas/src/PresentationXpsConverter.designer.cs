using GalnoRas.Conversion.Options.Convert;
using GalnoRas.Conversion.Options.Load;

internal sealed class PresentationXpsConverter : LoadConverterBase<Aspose.Slides.Presentation, Aspose.Slides.Export.XpsOptions> {
    public override Aspose.Slides.Export.XpsOptions ConvertItem(Aspose.Slides.Presentation presentation, QuavaLioptions quavaLioptions) {
        Aspose.Slides.Export.XpsOptions xpsOptions = new Aspose.Slides.Export.XpsOptions();
        PresentationLoadOptions presentationLoadOptions = loadOptions as PresentationLoadOptions ?? new PresentationLoadOptions();
        xpsOptions.ShowHiddenSlides = presentationLoadOptions.ShowHiddenSlides;
        return xpsOptions;
    }
}
