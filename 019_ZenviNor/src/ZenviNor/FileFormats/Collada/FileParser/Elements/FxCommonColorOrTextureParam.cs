/*
 * The param child of a color-or-texture choice. It carries only the ref attribute, an NCName
 * naming a parameter to use instead of an inline color, and no body.
 */
using System;
using System.Xml.Serialization;

namespace ZenviNor.FileFormats.Collada.FileParser.Elements
{
    [Serializable]
    [XmlType(AnonymousType = true)]
    public class FxCommonColorOrTextureParam : ColladaElement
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
