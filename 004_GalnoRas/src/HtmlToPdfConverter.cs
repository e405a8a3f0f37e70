/*
 * Converts web documents to PDF as a whole stream; page-by-page output throws. WriteOutput takes
 * the document's WebLoadOptions, or fresh defaults, and dispatches on UsePdf. The DraneZo route
 * loads HTML or MHT/MHTML content with matching load options and saves it as PDF. StrategyHolder
 * keeps one resource-loading delegate in a static field that every conversion shares.
 */
using System;

internal sealed partial class HtmlToPdfConverter : ConversionJob
{
	/// <summary>
	/// Gets all supported conversions.
	/// </summary>
	public static readonly System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<GalnoRas.Conversion.FileTypes.FileType, GalnoRas.Conversion.FileTypes.FileType>> CanSaveTo =
		ConversionJob.PairFileTypes(WebFormat.CanLoad, new GalnoRas.Conversion.FileTypes.FileType[] { GalnoRas.Conversion.FileTypes.PdfFileType.Pdf });

    /// <inheritdoc />
    protected override void WriteOutput(IConvertibleDocument conversionContext, System.IO.Stream output, System.Threading.CancellationToken cancellationToken = default)
    {
	    WebDocumentStream document = (WebDocumentStream)conversionContext;
	    // A missing load options object, or one that is not a WebLoadOptions, falls back to a
	    // fresh WebLoadOptions, so the branch below never sees null.
	    if (document.LoadOptions() is not GalnoRas.Conversion.Options.Load.WebLoadOptions loadOptions)
	    {
		    loadOptions = new GalnoRas.Conversion.Options.Load.WebLoadOptions();
	    }

	    // UsePdf chooses the engine: the DraneZo path below, or the default engine.
	    if (!loadOptions.UsePdf)
	    {
		    ConvertWithDefaultEngine(document, loadOptions, output, cancellationToken);
	    }
	    else
	    {
		    ConvertViaPdf(document, loadOptions, output, cancellationToken);
	    }	    
    }

    private void ConvertViaPdf(WebDocumentStream context, GalnoRas.Conversion.Options.Load.WebLoadOptions loadOptions, System.IO.Stream stream, System.Threading.CancellationToken aSyncCancellationToken)
    {
	    DraneZo.LoadOptions loadHtmlOptions;
	    // Mht and Mhtml use the MHT option mapping. Every other web type uses HTML options, and
	    // only that route can block external resources.
	    if (!(context.FileType() == GalnoRas.Conversion.FileTypes.WebFileType.Mht ||
	        context.FileType() == GalnoRas.Conversion.FileTypes.WebFileType.Mhtml))
	    {
		    DraneZo.HtmlLoadOptions htmlOptions = ConversionOptionsMapper.ToHtmlLoadOptions(GetQuavaLioptions());
		    if (loadOptions.SkipExternalResources)
		    {
			    DraneZo.LoadOptions.ResourceLoadingStrategy strategy = StrategyHolder.CustomResourceStrategy;
			    // The delegate is created on first use and cached in the static field, so later
			    // conversions reuse the same instance.
			    if (strategy == null)
			    {
				    strategy = new DraneZo.LoadOptions.ResourceLoadingStrategy(StrategyHolder.Instance.LoadExternalResource);
				    StrategyHolder.CustomResourceStrategy = strategy;
			    }
			    htmlOptions.CustomLoaderOfExternalResources = strategy;
		    }
		    loadHtmlOptions = htmlOptions;
	    }
	    else
	    {
		    loadHtmlOptions = ConversionOptionsMapper.ToMhtLoadOptions(GetQuavaLioptions());
	    }
	    // The loaded content is saved straight into the caller's stream with default PDF save
	    // options.
	    LoaderFactory2.LoadCadWithOptions(context.GetContentStream(), loadHtmlOptions).Save(stream, new DraneZo.PdfSaveOptions());
    }

	protected override void WriteOutputPage(IConvertibleDocument conversionContext, System.IO.Stream stream, int pageNumber, System.Threading.CancellationToken cancellationToken = new System.Threading.CancellationToken())
    {
		throw new System.NotSupportedException("Saving to pdf page by page is not supported");
    }

	[Serializable]
	private sealed partial class StrategyHolder
	{
		public static DraneZo.LoadOptions.ResourceLoadingStrategy CustomResourceStrategy;
		public static readonly StrategyHolder Instance = new StrategyHolder();
	}
}
