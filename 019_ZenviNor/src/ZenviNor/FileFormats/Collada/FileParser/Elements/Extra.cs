/*
 * Holds an extra block: an optional asset header, technique entries, and the id, name and type
 * attributes. XmlSerializer fills it, and the class adds no writer of its own.
 */
using System;
using System.Xml.Serialization;

namespace ZenviNor.FileFormats.Collada.FileParser.Elements
{
    [Serializable]
    [XmlType(AnonymousType = true)]
    public class Extra : ColladaElement
    {
        private Asset asset;

        private Technique[] technique;

        private string id;

        private string name;

        private string elementType;

        [XmlElement("asset")]
        public Asset Asset
        {
            get
            {
                return asset;
            }
            set
            {
                asset = value;
            }
        }

        /// <summary>
        /// Technique entries arrive as an array built from repeated technique elements, kept in
        /// document order and null when none is present.
        /// </summary>
        [XmlElement("technique")]
        public Technique[] Technique
        {
            get
            {
                return technique;
            }
            set
            {
                technique = value;
            }
        }

        [XmlAttribute(DataType = "ID", AttributeName = "id")]
        public string Id
        {
            get
            {
                return id;
            }
            set
            {
                id = value;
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

        /// <summary>
        /// Named ElementType in code but mapped to the type attribute. In the schema, NMTOKEN
        /// limits it to a single name token with no spaces.
        /// </summary>
        [XmlAttribute(DataType = "NMTOKEN", AttributeName = "type")]
        public string ElementType
        {
            get
            {
                return elementType;
            }
            set
            {
                elementType = value;
            }
        }
    }
}
