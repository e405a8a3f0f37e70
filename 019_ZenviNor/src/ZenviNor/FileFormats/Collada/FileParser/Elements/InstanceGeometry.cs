/*
 * Holds one instance_geometry element: a url reference to a geometry, an optional bind_material
 * child, extra children, and sid and name attributes. It supplies an adapter object for itself
 * through CreateAdapter.
 */
using System;
using System.Xml.Serialization;

namespace ZenviNor.FileFormats.Collada.FileParser.Elements
{
    [Serializable]
    [XmlType(TypeName = "instance_geometry_type")]
    public class InstanceGeometry : ColladaElement
    {
        private BindMaterial _bindMaterial;
        private Extra[] _extra;
        private string _url;
        private string _sid;
        private string _name;

        /// <summary>
        /// A single optional child that stays null when the element has no bind_material, so code
        /// reading BindMaterial must allow for null.
        /// </summary>
        [XmlElement("bind_material")]
        public BindMaterial BindMaterial
        {
            get
            {
                return this._bindMaterial;
            }
            set
            {
                this._bindMaterial = value;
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
        /// Kept as written; nothing in this class looks up the geometry that the url points to.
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

        [XmlAttribute(DataType = "token", AttributeName = "name")]
        public string Name
        {
            get
            {
                return this._name;
            }
            set
            {
                this._name = value;
            }
        }

        /// <summary>
        /// Creates a new ClassDescriptor around this instance on each call, so two calls give two
        /// distinct adapters.
        /// </summary>
        internal override ElementHolder CreateAdapter() => new ClassDescriptor(this);
    }
}
