/// <summary>
/// Extends the Aspose.Slides embed-all-fonts HTML controller so that each slide starts with a
/// formatted HTML fragment holding its slide number. This output replaces the base slide-start
/// output. The optional font exclude list is passed to the base.
/// </summary>
internal sealed class SlideNumberHtmlController : Aspose.Slides.Export.EmbedAllFontsHtmlController {
    public SlideNumberHtmlController() { }
    public SlideNumberHtmlController(string[] fontNameExcludeList) : base(fontNameExcludeList) { }
    public override void WriteSlideStart(Aspose.Slides.Export.IHtmlGenerator generator, Aspose.Slides.ISlide slide) { generator.AddHtml(string.Format(StringTable.Lookup(678686903), (object)slide.SlideNumber)); }
}
