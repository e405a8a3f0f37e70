/*
 * The color child of a color-or-texture choice: an optional sid attribute plus the element body
 * kept as raw text, so its components are neither parsed nor counted here.
 */
using System;
using System.Xml.Serialization;

namespace ZenviNor.FileFormats.Collada.FileParser.Elements
{
    [Serializable]
    [XmlType(AnonymousType = true)]
    public class FxCommonColorOrTextureColor : ColladaElement
    {
        private string _sid;
        private string _text;

        [XmlAttribute(DataType = "NCName", AttributeName = "sid")]
        public string Sid
        {
            get
            {
                return this._sid;
            }
            set
            {
                this._sid = value;
            }
        }

        /// <summary>
        /// Written back verbatim as the element content.
        /// </summary>
        [XmlText]
        public string Text
        {
            get
            {
                return this._text;
            }
            set
            {
                this._text = value;
            }
        }
    }
}
