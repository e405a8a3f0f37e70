/*
 * Describes one input as two attributes. Semantic is an NMTOKEN string naming the role of the
 * data. Source is a plain string pointing at the data; it has no DataType, so XmlSerializer
 * applies no XSD type to it. Neither value is resolved here.
 */
using System;
using System.Xml.Serialization;

namespace ZenviNor.FileFormats.Collada.FileParser.Elements
{
    [Serializable]
    [XmlType(TypeName = "input_local_type")]
    public class InputLocal : ColladaElement
    {
        private string _semantic;
        private string _source;

        [XmlAttribute(DataType = "NMTOKEN", AttributeName = "semantic")]
        public string Semantic
        {
            get
            {
                return this._semantic;
            }
            set
            {
                this._semantic = value;
            }
        }

        [XmlAttribute(AttributeName = "source")]
        public string Source
        {
            get
            {
                return this._source;
            }
            set
            {
                this._source = value;
            }
        }
    }
}
