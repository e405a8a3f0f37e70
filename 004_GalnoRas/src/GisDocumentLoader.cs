/*
 * Loads a GIS vector layer for conversion, passing the file type, source stream and driver options
 * to the loader factory. Document info is built from the file type and page count.
 */
using GalnoRas.Conversion.Contracts;
using GalnoRas.Conversion.FileTypes;
using GalnoRas.Conversion.Options.Load;

internal sealed class GisDocumentLoader : ArchiveDocumentBase<Aspose.Gis.VectorLayer>
{
    public override void Load()
    {
        document = LoaderFactory2.LoadVectorLayerWithOptions(GetFileType(), GetSourceStream(), GetDriverOptions());
    }

    public override IDocumentInfo DocumentInfo()
    {
        return new GisDocumentInfo(GetFileType(), GetPageCount());
    }

    public override int Priority()
    {
        return 1;
    }

    /// <summary>
    /// Builds GML driver options only when the file type is GML and the load options are
    /// GmlLoadOptions, copying the schema location, internet-loading and restore flags. In every
    /// other case it returns null.
    /// </summary>
    private Aspose.Gis.DriverOptions GetDriverOptions()
    {
        Aspose.Gis.DriverOptions opt = null;
        if (GetFileType() == GisFileType.Gml)
        {
            GmlLoadOptions gmlOptions = GetLoadOptions() as GmlLoadOptions;
            if (gmlOptions != null)
            {
                opt = new Aspose.Gis.Formats.Gml.GmlOptions
                {
                    SchemaLocation = gmlOptions.SchemaLocation,
                    LoadSchemasFromInternet = gmlOptions.LoadSchemasFromInternet,
                    RestoreSchema = gmlOptions.RestoreSchema
                };
            }
        }

        return opt;
    }
}
