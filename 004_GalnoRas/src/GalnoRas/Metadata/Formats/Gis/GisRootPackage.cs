/*
 * Loads attribute data from a vector GIS file into a GisPackage tree of features and attributes.
 * The constructor keeps the stream and format and registers LoadGisPackage as the factory for the
 * Gis key, which the GisPackage getter reads. LoadGisPackage opens a layer with the driver that
 * matches the format. It copies each feature's set, non-null attributes as strings and disposes
 * the layer on every path. On any exception it logs a warning and returns null.
 */
namespace GalnoRas.Metadata.Formats.Gis
{
    using System.Collections.Generic;
    using System.IO;
    using System.Runtime.InteropServices;
    using Aspose.Gis;
    using Aspose.Gis.Formats.Gml;
    using GalnoRas.Metadata.Common;
    using GalnoRas.Metadata.Logging;
    using GalnoRas.Metadata.Options;

    /// <summary>
    /// Represents the GIS root package.
    /// </summary>
    [ComVisible(false)]
    public class GisRootPackage : RootMetadataPackage
    {
        /// <summary>
        /// Kept for LoadGisPackage, which reads this stream after construction, or closes it for
        /// shapefiles.
        /// </summary>
        internal Stream ContentStream;
        internal GisFormat Format;
        internal LoadOptions LoadOptions;

        internal GisRootPackage(Stream input, LoadOptions loadOptions, GisFormat format)
            : base(input)
        {
            this.ContentStream = input;
            this.Format = format;
            this.LoadOptions = loadOptions;

            // The package is not built here; the value under Gis comes from LoadGisPackage through
            // this factory.
            this.AddPropertyFactory("Gis", LoadGisPackage, true);
        }

        internal override FileTypePackage GetFileTypePackage()
        {
            return new FileTypePackage(FileFormat.Gis, "Gis/Gis", GetFileExtension());
        }

        /// <summary>
        /// Gets GIS metadata package
        /// </summary>
        public GisPackage GisPackage
        {
            get { return this.GetValue("Gis").ToClass<GisPackage>(); }
        }

        private GisPackage LoadGisPackage()
        {
            Aspose.Gis.VectorLayer vectorLayer = null;
            try
            {
                // A format with no case here leaves vectorLayer null, so the method returns null
                // rather than throwing.
                switch (Format)
                {
                    case GisFormat.Shp:
                        // The shapefile driver opens the file by path, not by stream. The name is
                        // taken from the stream when it is a FileStream, and the stream is closed
                        // before the driver opens that path.
                        var stream = ContentStream as FileStream;
                        string path = stream?.Name;
                        ContentStream.Close();
                        vectorLayer = Aspose.Gis.Drivers.Shapefile.OpenLayer(path);
                        break;
                    case GisFormat.GeoJson:
                        vectorLayer = Aspose.Gis.Drivers.GeoJson.OpenLayer(AbstractPath.FromStream(ContentStream));
                        break;
                    case GisFormat.TopoJson:
                        vectorLayer = Aspose.Gis.Drivers.TopoJson.OpenLayer(AbstractPath.FromStream(ContentStream));
                        break;
                    case GisFormat.Gml:
                        vectorLayer = Aspose.Gis.Drivers.Gml.OpenLayer(AbstractPath.FromStream(ContentStream), new GmlOptions()
                        {
                            RestoreSchema = true
                        });
                        break;
                    case GisFormat.Osm:
                        vectorLayer = Aspose.Gis.Drivers.OsmXml.OpenLayer(AbstractPath.FromStream(ContentStream));
                        break;
                    case GisFormat.Kml:
                        vectorLayer = Aspose.Gis.Drivers.Kml.OpenLayer(AbstractPath.FromStream(ContentStream));
                        break;
                    case GisFormat.Gpx:
                        vectorLayer = Aspose.Gis.Drivers.Gpx.OpenLayer(AbstractPath.FromStream(ContentStream));
                        break;
                }

                if (vectorLayer != null)
                {
                    var features = new List<GisFeature>();
                    var attributesNames = new List<string>();

                    // The attribute names come once from the layer's attribute list and are then
                    // looked up on each feature.
                    foreach (var attribute in vectorLayer.Attributes)
                    {
                        attributesNames.Add(attribute.Name);
                    }

                    foreach (var feature in vectorLayer)
                    {
                        var attributes = new List<GisAttribute>();
                        foreach (string attrName in attributesNames)
                        {
                            // Only attributes that are set and not null are kept, so features can
                            // have different counts. For example, with fields name and pop, a
                            // feature whose pop is unset yields one GisAttribute, for name,
                            // holding its value's ToString text.
                            if (!feature.IsValueNull(attrName) && feature.IsValueSet(attrName))
                            {
                                object attrValue = feature.GetValue(attrName);
                                attributes.Add(new GisAttribute(attrName, attrValue.ToString()));
                            }
                        }
                        features.Add(new GisFeature(attributes.ToArray()));
                    }

                    return new GisPackage(features.ToArray());
                }
                else
                {
                    return null;
                }
            }
            catch
            {
                // Any failure, whether from a driver or from a null shapefile path, lands here,
                // and control falls through to the final return null.
                Logging.LogWarning("LoadGisPackage error");
            }
            finally
            {
                // Runs on every path after the values have been copied as strings, so the returned
                // package holds no reference to the layer.
                vectorLayer?.Dispose();
            }
            return null;
        }
    }
}
