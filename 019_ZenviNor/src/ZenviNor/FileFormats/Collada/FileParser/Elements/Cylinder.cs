/*
 * Maps a cylinder element with a radius and extra blocks, and CreateWriter passes the filled
 * instance to a DefaultBlockFactory.
 */
using System;
using System.Xml.Serialization;

namespace ZenviNor.FileFormats.Collada.FileParser.Elements
{
    [Serializable]
    [XmlType(AnonymousType = true)]
    public class Cylinder : ColladaElement
    {
        private double radius;

        private Extra[] extra;

        /// <summary>
        /// Radius is a single double, so a missing radius element reads as 0 instead of causing an
        /// error.
        /// </summary>
        [XmlElement("radius")]
        public double Radius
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
            return new DefaultBlockFactory(this);
        }
    }
}
