/*
 * Base mapping for elements that carry a sid attribute and raw text. XmlInclude registers
 * Translate and Scale so the serializer accepts them wherever this type is declared. Text is kept
 * as the unparsed string, so the number of values is not checked here.
 */
using System;
using System.Xml.Serialization;
namespace ZenviNor.FileFormats.Collada.FileParser.Elements
{
    [XmlInclude(typeof(Translate))]
    [XmlInclude(typeof(Scale))]
    [XmlType("TargetableFloat3")]
    [Serializable]
    public class TargetableFloat3 : ColladaElement
    {
        private string sid;
        private string text;
        [XmlAttribute(AttributeName = "sid", DataType = "NCName")]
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
        [XmlText]
        public string Text
        {
            get
            {
                return text;
            }
            set
            {
                text = value;
            }
        }
    }
}
