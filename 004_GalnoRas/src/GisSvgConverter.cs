/*
 * Renders a GIS document to an SVG stream. CanSaveTo pairs every type that GisConverterLoader or
 * BinaryLoader can load with Svg. WriteOutput needs the document to be a GisDocumentLoader whose
 * load options set a nonzero Width and Height. It then builds a map of that size, adds what brsy()
 * returns and renders SVG into the destination. Output page by page is refused.
 */
using System.Linq;

internal sealed class GisSvgConverter : ConversionJob
{
	public static readonly System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<GalnoRas.Conversion.FileTypes.FileType, GalnoRas.Conversion.FileTypes.FileType>> CanSaveTo = ConversionJob.PairFileTypes(GisConverterLoader.CanLoad.Concat<GalnoRas.Conversion.FileTypes.FileType>(BinaryLoader.CanLoad), new GalnoRas.Conversion.FileTypes.FileType[] { GalnoRas.Conversion.FileTypes.PageDescriptionLanguageFileType.Svg });
	protected override void WriteOutput(IConvertibleDocument document, System.IO.Stream destination, System.Threading.CancellationToken cancellationToken = default)
	{
		GisDocumentLoader _document = (GisDocumentLoader)document;
		GalnoRas.Conversion.Options.Load.GisLoadOptions gisOptions = (GalnoRas.Conversion.Options.Load.GisLoadOptions)_document.LoadOptions();
		if (gisOptions.Width == 0 || gisOptions.Height == 0)
			throw new GalnoRas.Conversion.Exceptions.InvalidQuavaLioptionsException("Conversion requires GisLoadOptions.Width and GisLoadOptions.Height options to be set.");
		// Truncates the destination so no bytes from an earlier, longer write remain after the new
		// SVG.
		destination.SetLength(0);
		var map = new Aspose.Gis.Rendering.Map(gisOptions.Width, gisOptions.Height);
		try
		{
			map.Add(_document.brsy(), false);
			map.Render(Aspose.Gis.AbstractPath.FromStream(destination), Aspose.Gis.Rendering.Renderers.Svg);
		}
		finally
		{
			map.Dispose();
		}
	}
	protected override void WriteOutputPage(IConvertibleDocument document, System.IO.Stream destination, int pageIndex, System.Threading.CancellationToken cancellationToken = default)
	{
		throw new System.NotSupportedException("Saving Gis to Gis by page is not supported");
	}
}
