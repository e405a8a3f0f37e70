/*
 * Maps a torus_type element with one radius child, kept as unparsed text, and any extra children.
 */
using System;
using System.Xml.Serialization;
namespace ZenviNor.FileFormats.Collada.FileParser.Elements
{
    [XmlType("torus_type")]
    [Serializable]
    public class Torus : ColladaElement
    {
        private string radius;
        private Extra[] extras;
        [XmlElement("radius")]
        public string Radius
        {
            get
            {
                return radius;
            }
            set
            {
                radius = value;
            }
        }
        [XmlElement("extra")]
        public Extra[] Extra
        {
            get
            {
                return extras;
            }
            set
            {
                extras = value;
            }
        }
        /// <summary>
        /// Overrides the base hook to return a new DefaultObjectFactory2 built around this torus,
        /// so each call yields a fresh instance.
        /// </summary>
        internal override ElementHolder CreateWriter()
        {
            return new DefaultObjectFactory2(this);
        }
    }
}
