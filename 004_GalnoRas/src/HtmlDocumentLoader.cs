/*
 * Loads an HTML source into the stamper's document, using the loader's web load options or default
 * ones when none are supplied.
 */
using System.Diagnostics;
using System.IO;
using GalnoRas.Conversion.Options.Load;

internal sealed class HtmlDocumentLoader : PdfPageStamper
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly WebLoadOptions loadOptions;
    public HtmlDocumentLoader(ConversionLoader loader, IConverter converter) : base(loader, converter)
    {
        var options = loader.GetLoadOptions() as WebLoadOptions;
        if (options == null)
        {
            options = new WebLoadOptions();
        }

        loadOptions = options;
    }

    public override void LoadDocument()
    {
        // Only the base path from the options is passed on to the HTML load options.
        Document = LoaderFactory2.LoadCadWithOptions((Stream)GetSourceStream(), new DraneZo.HtmlLoadOptions(loadOptions.BasePath));
    }
}
