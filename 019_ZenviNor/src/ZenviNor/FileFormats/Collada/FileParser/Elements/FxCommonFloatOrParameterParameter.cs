/*
 * The param child of a float-or-param choice. It holds only the ref attribute, an NCName that
 * names a parameter to use in place of an inline float value.
 */
using System;
using System.Xml.Serialization;

namespace ZenviNor.FileFormats.Collada.FileParser.Elements
{
    [Serializable]
    [XmlType(AnonymousType = true)]
    public class FxCommonFloatOrParameterParameter : ColladaElement
    {
        private string _reference;

        [XmlAttribute(DataType = "NCName", AttributeName = "ref")]
        public string Reference
        {
            get
            {
                return this._reference;
            }
            set
            {
                this._reference = value;
            }
        }
    }
}
