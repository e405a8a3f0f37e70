/*
 * Declares the GIS formats as static FileType instances and lists which of them are excluded as
 * conversion sources or targets. Each format supplies GIS load options and GIS conversion options
 * that carry the format itself.
 */
namespace GalnoRas.Conversion.FileTypes
{
    using GalnoRas.Conversion.Options.Convert;
    using GalnoRas.Conversion.Options.Load;
    using Newtonsoft.Json;
    using System;
    using System.IO;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Contains GIS file types
    /// </summary>
    [ComVisible(false)]
    [Serializable]
    public sealed partial class GisFileType : FileType
    {
        public static readonly GisFileType Shp = new GisFileType("shp", "ESRI Shapefile");

        public static readonly GisFileType GeoJson = new GisFileType("geojson", "JSON based Geographic File Format");

        public static readonly GisFileType Gdb = new GisFileType("gdb", "ESRI File Geodatabase Format");

        public static readonly GisFileType Gml = new GisFileType("gml", "Geography Markup Language File Format");

        public static readonly GisFileType Kml = new GisFileType("kml", "Keyhole Markup Language");

        public static readonly GisFileType Gpx = new GisFileType("gpx", "GPS Exchange File Format");

        public static readonly GisFileType TopoJson = new GisFileType("topojson", "JSON based Topology File Format");

        public static readonly GisFileType Osm = new GisFileType("osm", "OpenStreetMap File Format");

        /// <summary>
        /// Shp and Gdb are excluded both as sources and as targets; these arrays must follow the
        /// fields they reference, since static initializers run in textual order and an earlier
        /// array would hold nulls.
        /// </summary>
        internal static readonly FileType[] ExcludedSourceTypes = new FileType[] {
            Shp, Gdb
        };

        internal static readonly FileType[] ExcludedTargetTypes = new FileType[] {
            Shp, Gdb, Gml, Osm
        };

        /// <summary>
        /// Unlike GetQuavaLioptions, the load options are created without a Format.
        /// </summary>
        internal override LoadOptions CreateLoadOptions()
        {
            return new GisLoadOptions();
        }

        internal override QuavaLioptions GetQuavaLioptions()
        {
            return new GisQuavaLioptions()
            {
                Format = this
            };
        }
    }
}
