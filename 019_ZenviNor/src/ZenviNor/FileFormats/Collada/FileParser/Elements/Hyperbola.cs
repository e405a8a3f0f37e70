/*
 * Holds a hyperbola description, with a radius child kept as raw text and any extra children, and
 * supplies an adapter for the element.
 */
using System;
using System.Xml.Serialization;

namespace ZenviNor.FileFormats.Collada.FileParser.Elements
{
    [Serializable]
    [XmlType(TypeName = "hyperbola_type")]
    public class Hyperbola : ColladaElement
    {
        private string _radius;
        private Extra[] _extra;

        [XmlElement("radius")]
        public string Radius
        {
            get
            {
                return this._radius;
            }
            set
            {
                this._radius = value;
            }
        }

        [XmlElement("extra")]
        public Extra[] Extra
        {
            get
            {
                return this._extra;
            }
            set
            {
                this._extra = value;
            }
        }

        /// <summary>
        /// Creates a new NodeFactory wrapping this instance on each call; no adapter is cached
        /// here.
        /// </summary>
        internal override ElementHolder CreateAdapter() => new NodeFactory(this);
    }
}
