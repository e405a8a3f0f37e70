/*
 * Maps an ellipse_type element with a radius and extra blocks, and CreateWriter passes the filled
 * instance to a GvoFactory.
 */
using System;
using System.Xml.Serialization;

namespace ZenviNor.FileFormats.Collada.FileParser.Elements
{
    [Serializable]
    [XmlType("ellipse_type")]
    public class Ellipse : ColladaElement
    {
        private string radius;

        private Extra[] extra;

        /// <summary>
        /// Radius is kept as raw element text, not parsed into a number as it is in Cone and
        /// Cylinder.
        /// </summary>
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
                return extra;
            }
            set
            {
                extra = value;
            }
        }

        internal override ElementHolder CreateWriter()
        {
            return new GvoFactory(this);
        }
    }
}
