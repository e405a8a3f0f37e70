/*
 * Maps a COLLADA param element: the name, sid, semantic and type attributes plus the text content,
 * all kept as strings with no conversion.
 */
using System;
using System.Xml.Serialization;

namespace ZenviNor.FileFormats.Collada.FileParser.Elements
{
    [XmlType("param_type")]
    [Serializable]
    public class Parameter : ColladaElement
    {
        private string name;

        private string sid;

        private string semantic;

        private string valueType;

        private string value;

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

        [XmlAttribute(DataType = "NMTOKEN", AttributeName = "semantic")]
        public string Semantic
        {
            get
            {
                return semantic;
            }
            set
            {
                semantic = value;
            }
        }

        /// <summary>
        /// Reads the type attribute. The type name is only text here, and Value is never converted
        /// according to it.
        /// </summary>
        [XmlAttribute(DataType = "NMTOKEN", AttributeName = "type")]
        public string ValueType
        {
            get
            {
                return valueType;
            }
            set
            {
                valueType = value;
            }
        }

        /// <summary>
        /// Holds the element's text content unparsed; for example, "1 0 0" stays a single string.
        /// </summary>
        [XmlText]
        public string Value
        {
            get
            {
                return this.value;
            }
            set
            {
                // this.value names the field, while plain value is the setter's incoming argument.
                // Dropping "this." would assign the argument to itself.
                this.value = value;
            }
        }
    }
}
