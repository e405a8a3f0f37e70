/*
 * Saves a whole loaded GIS document through Aspose.Gis. The target format selects a file driver,
 * the driver selects the saving options, and the document's feature sequence is written to the
 * output stream with both. Page-by-page output is rejected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GalnoRas.Conversion.FileTypes;
using Aspose.Gis;
using SpatialReferenceSystem = Aspose.Gis.SpatialReferencing.SpatialReferenceSystem;
using IO = System.IO;
using Threading = System.Threading;

internal sealed class GisFormatSaver : ConversionJob
{
    /// <summary>
    /// The source types are those GisConverterLoader or BinaryLoader can load, and PairFileTypes
    /// combines them with the four GIS targets listed here.
    /// </summary>
    public static readonly IEnumerable<KeyValuePair<FileType, FileType>> CanSaveTo = ConversionJob.PairFileTypes(GisConverterLoader.CanLoad.Concat(BinaryLoader.CanLoad), new FileType[] { GisFileType.GeoJson, GisFileType.TopoJson, GisFileType.Kml, GisFileType.Gpx });

    protected override void WriteOutput(IConvertibleDocument a, IO.Stream b, Threading.CancellationToken c = default)
    {
        // The cast assumes a GisDocumentLoader, so any other document throws InvalidCastException.
        var document = (GisDocumentLoader)a;
        var fileDriver = this.GetFileDriver();

        ((FeaturesSequence)document.brsy()).SaveTo(AbstractPath.FromStream(b), fileDriver, this.GetSavingOptions(fileDriver));
    }

    protected override void WriteOutputPage(IConvertibleDocument a, IO.Stream b, int c, Threading.CancellationToken d = default)
    {
        throw new NotSupportedException("Saving Gis to Gis by page is not supported");
    }
    private SavingOptions GetSavingOptions(FileDriver a)
    {
        // Only GPX gets custom options; other drivers start from a plain SavingOptions.
        Dictionary<FileDriver, Func<SavingOptions>> MapFormatToSavingOptions = new Dictionary<FileDriver, Func<SavingOptions>>
        {
            { Drivers.Gpx, CreateGpxSavingOptions }
        };

        var c = MapFormatToSavingOptions.ContainsKey(a) ?
            MapFormatToSavingOptions[a]() :
            new SavingOptions();

        // WGS84 is set only when the driver supports it; otherwise the options keep their default
        // reference system.
        if (a.SupportsSpatialReferenceSystem(SpatialReferenceSystem.Wgs84))
        {
            c.SpatialReferenceSystem = SpatialReferenceSystem.Wgs84;
        }

        return c;
    }

    private FileDriver GetFileDriver()
    {
        System.Collections.Generic.Dictionary<FileType, System.Func<FileDriver>> a = new System.Collections.Generic.Dictionary<FileType, System.Func<FileDriver>>();
        a.Add(GisFileType.GeoJson, () => Drivers.GeoJson);
        a.Add(GisFileType.TopoJson, () => Drivers.TopoJson);
        a.Add(GisFileType.Gdb, () => Drivers.FileGdb);
        a.Add(GisFileType.Gml, () => Drivers.Gml);
        a.Add(GisFileType.Kml, () => Drivers.Kml);
        a.Add(GisFileType.Osm, () => Drivers.Osm);
        a.Add(GisFileType.Gpx, () => Drivers.Gpx);

        // The target format comes from GetQuavaLioptions(), and a format missing from this map
        // throws KeyNotFoundException.
        return a[GetQuavaLioptions().Format]();
    }

    private SavingOptions CreateGpxSavingOptions()
    {
        SavingOptions a = new SavingOptions();
        // WritePolygonsAsLines lets polygon features be written to GPX as line geometry.
        a.DriverOptions = new Aspose.Gis.Formats.Gpx.GpxOptions
        {
            WritePolygonsAsLines = true
        };
        return a;
    }
}
