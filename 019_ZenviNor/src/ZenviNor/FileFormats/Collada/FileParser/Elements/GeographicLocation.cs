/*
 * Holds a geographic position for XmlSerializer: longitude and latitude as float child elements,
 * plus an Altitude child object.
 */
using System;
using System.Xml.Serialization;

namespace ZenviNor.FileFormats.Collada.FileParser.Elements
{
    [Serializable]
    [XmlType(AnonymousType = true)]
    public class GeographicLocation : ColladaElement
    {
        /// <summary>
        /// Plain floats cannot be absent. A missing longitude or latitude element reads as 0, and
        /// writing always emits both elements, even when they were never set.
        /// </summary>
        private float _longitude;
        private float _latitude;
        private Altitude _altitude;

        [XmlElement("longitude")]
        public float Longitude
        {
            get
            {
                return this._longitude;
            }
            set
            {
                this._longitude = value;
            }
        }

        [XmlElement("latitude")]
        public float Latitude
        {
            get
            {
                return this._latitude;
            }
            set
            {
                this._latitude = value;
            }
        }

        [XmlElement("altitude")]
        public Altitude Altitude
        {
            get
            {
                return this._altitude;
            }
            set
            {
                this._altitude = value;
            }
        }
    }
}
