/*
 * Lists the GIS file types it can read and builds their document loader, first making sure
 * GIS-specific load options are attached.
 */
using GalnoRas.Conversion;
using GalnoRas.Conversion.Options.Load;
using GalnoRas.Conversion.FileTypes;

/// <summary>
/// Creates loaders for Geographic Information System files.
/// </summary>
internal sealed partial class GisConverterLoader : LoaderBase
{
	public static readonly System.Collections.Generic.IEnumerable<FileType> CanLoad = new FileType[]
	{
		GisFileType.Kml,
		GisFileType.TopoJson,
		GisFileType.GeoJson,
		GisFileType.Gpx,
		GisFileType.Osm,
	};
	public override IConvertibleDocument CreateLoader( ConversionLoader a ) {
		// Options of another type, or none at all, are replaced by default GisLoadOptions, so the
		// loader always receives GisLoadOptions.
		GisLoadOptions b = ( a.GetLoadOptions() as GisLoadOptions ) ?? new GisLoadOptions();
		GisDocumentLoader l = new GisDocumentLoader( a.WithLoadOptions( b ) );
		return l;
	}
	public static GisConverterLoader Create( ConverterSettings a ) {
		ConverterSettings b = a;
		GisConverterLoader l = new GisConverterLoader( b );
		return l;
	}
}
