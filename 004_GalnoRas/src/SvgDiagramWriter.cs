/// <summary>
/// SvgDiagramWriter writes a diagram page as SVG through Aspose.Diagram. When the loader's bndh()
/// check passes, WritePage gives resourceCatalog and a stream factory to the loader's bndf()
/// object, then passes it the page number, output stream and options. Otherwise it falls back to
/// the base renderer. The other override saves the whole loaded document with options whose
/// PageIndex comes from bnde(pageNumber) and whose DefaultFont comes from htmlOptions.
/// </summary>
internal sealed class SvgDiagramWriter : SvgPageRenderer3
{
    private readonly VisioPageLoader loader;
    private VisioPageLoader GetLoader() {
        return this.loader;
    }
    protected internal override void WritePage(int pageNumber, System.IO.Stream output)
    {
        if (this.GetLoader().bndh())
        {
            var options = this.CreateSaveOptions(pageNumber);
            this.GetLoader().bndf().acwz(resourceCatalog, this.StreamFactory());
            this.GetLoader().bndf().acwz(pageNumber, output, options);
        }
        else
        {
            base.WritePage(pageNumber, output);
        }
    }
    protected override void __nb1ac763a6aded08980dd3515(int pageNumber, System.IO.Stream output)
    {
        var options = this.CreateSaveOptions(pageNumber);
        this.GetLoader().GetDocument().Save(output, options);
    }
    private Aspose.Diagram.Saving.SVGSaveOptions CreateSaveOptions(int pageNumber)
    {
        var options = new Aspose.Diagram.Saving.SVGSaveOptions();
        options.DefaultFont = this.htmlOptions.DefaultFontName;
        options.PageIndex = this.GetLoader().bnde(pageNumber);
        return options;
    }
}
