/*
 * Extends the color-or-texture choice with an opaque attribute.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace ZenviNor.FileFormats.Collada.FileParser.Elements
{
    [Serializable]
    [XmlType(TypeName = "fx_common_transparent_type")]
    public class FxCommonTransparent : FxCommonColorOrTexture
    {
        private EnumFxOpaque _opaque;

        /// <summary>
        /// Seeds the same value that DefaultValue declares, because XmlSerializer does not apply
        /// that attribute when reading. A document without opaque yields A_ONE, and writing A_ONE
        /// omits the attribute.
        /// </summary>
        public FxCommonTransparent()
        {
            this._opaque = EnumFxOpaque.A_ONE;
        }

        [DefaultValue(EnumFxOpaque.A_ONE)]
        [XmlAttribute(AttributeName = "opaque")]
        public EnumFxOpaque Opaque
        {
            get
            {
                return this._opaque;
            }
            set
            {
                this._opaque = value;
            }
        }
    }
}
