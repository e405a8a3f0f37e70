/*
 * Has the same sid-plus-text shape as the three-value form, and registers Rotate through
 * XmlInclude as a known derived type. Text holds the values exactly as written, for example "0 1 0
 * 90", and this class does no splitting or parsing.
 */
using System;
using System.Xml.Serialization;
namespace ZenviNor.FileFormats.Collada.FileParser.Elements
{
    [XmlInclude(typeof(Rotate))]
    [XmlType("targetable_float4_type")]
    [Serializable]
    public class TargetableFloat4 : ColladaElement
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
