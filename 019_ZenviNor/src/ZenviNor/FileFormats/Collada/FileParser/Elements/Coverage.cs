using System;
using System.Xml.Serialization;

namespace ZenviNor.FileFormats.Collada.FileParser.Elements
{
    /// <summary>
    /// Wraps only the geographic location; a null value leaves geographic_location out on write.
    /// </summary>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public class Coverage : ColladaElement
    {
        private GeographicLocation geographicLocation;

        [XmlElement("geographic_location")]
        public GeographicLocation GeographicLocation
        {
            get
            {
                return geographicLocation;
            }
            set
            {
                geographicLocation = value;
            }
        }
    }
}
