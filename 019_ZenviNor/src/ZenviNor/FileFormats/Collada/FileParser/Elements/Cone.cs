/*
 * Maps a cone_type XML element onto an object. XmlSerializer fills the radius, the angle and any
 * extra blocks through the properties, and CreateWriter then hands the filled instance to a
 * SprFactory.
 */
using System;
using System.Xml.Serialization;

namespace ZenviNor.FileFormats.Collada.FileParser.Elements
{
    [Serializable]
    [XmlType("cone_type")]
    public class Cone : ColladaElement
    {
        private double radius;

        private float angle;

        private Extra[] extra;

        /// <summary>
        /// Radius is a double and Angle a float, so if either element is absent the property stays
        /// at 0 rather than null.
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

        [XmlElement("angle")]
        public float Angle
        {
            get
            {
                return angle;
            }
            set
            {
                angle = value;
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

        /// <summary>
        /// The new SprFactory gets a reference to this instance, so it works from whatever values
        /// deserialization stored here.
        /// </summary>
        internal override ElementHolder CreateWriter()
        {
            return new SprFactory(this);
        }
    }
}
