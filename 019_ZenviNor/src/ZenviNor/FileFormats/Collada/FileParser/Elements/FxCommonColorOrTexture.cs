/*
 * Stores one of three child kinds in Item. Reading maps the element name color, param or texture
 * to the matching class, and writing maps the class back. XmlInclude admits the
 * FxCommonTransparent subclass wherever this type is declared.
 */
using System;
using System.Xml.Serialization;

namespace ZenviNor.FileFormats.Collada.FileParser.Elements
{
    [XmlInclude(typeof (FxCommonTransparent))]
    [XmlType("fx_common_color_or_texture_type")]
    [Serializable]
    public class FxCommonColorOrTexture : ColladaElement
    {
        private object _item;

        [XmlElement("color", typeof (FxCommonColorOrTextureColor))]
        [XmlElement("param", typeof (FxCommonColorOrTextureParam))]
        [XmlElement("texture", typeof (FxCommonColorOrTextureTexture))]
        public object Item
        {
            get
            {
                return this._item;
            }
            set
            {
                this._item = value;
            }
        }
    }
}
