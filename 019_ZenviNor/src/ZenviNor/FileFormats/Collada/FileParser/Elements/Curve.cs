/*
 * Maps a curve_type element: one shape child, placement data from orient and origin, and the sid
 * and name attributes. CreateWriter produces its ElementHolder by letting the shape object bind
 * that placement data, and falls back to the base class when there is no usable shape.
 */
using System;
using System.Xml.Serialization;

namespace ZenviNor.FileFormats.Collada.FileParser.Elements
{
    [Serializable]
    [XmlType("curve_type")]
    public class Curve : ColladaElement
    {
        private object item;

        private Orient[] orient;

        private Origin origin;

        private string sid;

        private string name;

        /// <summary>
        /// Only one shape element is kept. Each attribute ties an element name to the class it is
        /// read into, so a parabola element yields a Parabola object here.
        /// </summary>
        [XmlElement("circle", typeof(Circle))]
        [XmlElement("ellipse", typeof(Ellipse))]
        [XmlElement("hyperbola", typeof(Hyperbola))]
        [XmlElement("line", typeof(Line))]
        [XmlElement("nurbs", typeof(Nurbs))]
        [XmlElement("parabola", typeof(Parabola))]
        public object Item
        {
            get
            {
                return item;
            }
            set
            {
                item = value;
            }
        }

        [XmlElement("orient")]
        public Orient[] Orient
        {
            get
            {
                return orient;
            }
            set
            {
                orient = value;
            }
        }

        [XmlElement("origin")]
        public Origin Origin
        {
            get
            {
                return origin;
            }
            set
            {
                origin = value;
            }
        }

        [XmlAttribute(DataType = "NCName", AttributeName = "sid")]
        public string Sid
        {
            get
            {
                return sid;
            }
            set
            {
                sid = value;
            }
        }

        [XmlAttribute(DataType = "token", AttributeName = "name")]
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }

        internal override ElementHolder CreateWriter()
        {
            // The as cast gives null both when no shape element was read and when the object is
            // not a ColladaElement. An Ellipse, which derives from ColladaElement, takes the first
            // branch and receives this curve's Orient and Origin.
            ColladaElement colladaElement = item as ColladaElement;
            if (colladaElement != null)
            {
                return colladaElement.BindOrigin(Orient, Origin);
            }
            return base.CreateBase();
        }
    }
}
