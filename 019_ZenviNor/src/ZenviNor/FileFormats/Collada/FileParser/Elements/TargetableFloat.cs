/*
 * Holds a float value with an optional sid attribute, and the element text is parsed directly as a
 * double. Unlike most elements here, it does not derive from ColladaElement, and text that is not
 * a valid number fails deserialization.
 */
using System;
using System.Xml.Serialization;
namespace ZenviNor.FileFormats.Collada.FileParser.Elements
{
    [XmlType("targetable_float_type")]
    [Serializable]
    public class TargetableFloat
    {
        private string sid;
        private double floatValue;
        [XmlAttribute("sid", DataType = "NCName")]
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
        public double Value
        {
            get
            {
                return floatValue;
            }
            set
            {
                floatValue = value;
            }
        }
    }
}
