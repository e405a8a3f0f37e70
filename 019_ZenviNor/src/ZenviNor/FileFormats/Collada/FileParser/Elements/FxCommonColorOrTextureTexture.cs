/*
 * The texture child of a color-or-texture choice. The texture and texcoord attributes are NCName
 * strings kept as written, and any extra children are collected into an array.
 */
using System;
using System.Xml.Serialization;

namespace ZenviNor.FileFormats.Collada.FileParser.Elements
{
    [Serializable]
    [XmlType(AnonymousType = true)]
    public class FxCommonColorOrTextureTexture : ColladaElement
    {
        private Extra[] _extra;
        private string _texture;
        private string _textureCoordinate;

        /// <summary>
        /// Each extra child appears directly inside the texture element, without a wrapper element,
        /// and keeps its document order in the array.
        /// </summary>
        [XmlElement("extra")]
        public Extra[] Extra
        {
            get
            {
                return this._extra;
            }
            set
            {
                this._extra = value;
            }
        }

        [XmlAttribute(DataType = "NCName", AttributeName = "texture")]
        public string Texture
        {
            get
            {
                return this._texture;
            }
            set
            {
                this._texture = value;
            }
        }

        /// <summary>
        /// Serialized under the short attribute name texcoord, not the property name.
        /// </summary>
        [XmlAttribute(DataType = "NCName", AttributeName = "texcoord")]
        public string TextureCoordinate
        {
            get
            {
                return this._textureCoordinate;
            }
            set
            {
                this._textureCoordinate = value;
            }
        }
    }
}
