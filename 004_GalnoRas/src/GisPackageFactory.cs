/*
 * Loads GIS metadata packages and picks the format from the file extension of the input stream.
 * LoadPackage calls DetectFormat first. It builds a GisRootPackage only for a recognised format
 * and returns null for Unknown. Detection can succeed only when the stream is a FileStream,
 * because only that type exposes a file name here.
 */
using GalnoRas.Metadata;
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Formats.Gis;
using GalnoRas.Metadata.Options;

using FileFormat = GalnoRas.Metadata.Common.FileFormat;

/// <exclude />
internal sealed class GisPackageFactory : MetadataPackageLoader
{
    internal override FileFormat GetFileFormat()
    {
        return FileFormat.Gis;
    }
    
    internal GisFormat DetectFormat(System.IO.Stream stream)
    {
        System.IO.FileStream fs = stream as System.IO.FileStream;
        var extensionDictionary = new System.Collections.Generic.Dictionary<string, GisFormat>()
        {
            { ".shp", GisFormat.Shp },
            { ".geojson", GisFormat.GeoJson },
            { ".topojson", GisFormat.TopoJson },
            { ".osm", GisFormat.Osm },
            { ".kml", GisFormat.Kml },
            { ".gpx", GisFormat.Gpx },
            { ".gml", GisFormat.Gml },
        };
        
        // The extension is lowercased before lookup, so "roads.GeoJSON" maps to GeoJson. Non-file
        // streams, unlisted extensions and names without an extension all give Unknown.
        return fs is not null ? 
            extensionDictionary.TryGetValue(System.IO.Path.GetExtension(fs.Name).ToLowerInvariant(), out var format) ?
                format : GisFormat.Unknown : GisFormat.Unknown;
    }

    protected override RootMetadataPackage LoadPackage(System.IO.Stream inputStream, LoadOptions loadOptions)
    {
        var format = DetectFormat(inputStream);
        return format != GisFormat.Unknown ? 
            new GisRootPackage(inputStream, loadOptions, format) : null;
    }
}
