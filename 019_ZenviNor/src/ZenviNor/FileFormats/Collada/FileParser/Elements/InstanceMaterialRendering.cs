/*
 * An anonymous XML type with an optional technique_override child, repeated bind and extra
 * children, and a url attribute. Unlike InstanceMaterialGeometry, it has no symbol, target, sid or
 * name.
 */
using System;
using System.Xml.Serialization;

namespace ZenviNor.FileFormats.Collada.FileParser.Elements
{
    [Serializable]
    [XmlType(AnonymousType = true)]
    public class InstanceMaterialRendering : ColladaElement
    {
        /// <summary>
        /// A single optional child that stays null when the element is absent.
        /// </summary>
        private TechniqueOverride _techniqueOverride;
        private Bind[] _bind;
        private Extra[] _extra;
        private string _url;

        [XmlElement("technique_override")]
        public TechniqueOverride TechniqueOverride
        {
            get
            {
                return this._techniqueOverride;
            }
            set
            {
                this._techniqueOverride = value;
            }
        }

        /// <summary>
        /// Bind children appear directly inside the element and keep their document order.
        /// </summary>
        [XmlElement("bind")]
        public Bind[] Bind
        {
            get
            {
                return this._bind;
            }
            set
            {
                this._bind = value;
            }
        }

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

        /// <summary>
        /// Typed as anyURI and kept as written; this class does not resolve it to a material.
        /// </summary>
        [XmlAttribute(DataType = "anyURI", AttributeName = "url")]
        public string Url
        {
            get
            {
                return this._url;
            }
            set
            {
                this._url = value;
            }
        }
    }
}
