/*
 * Describes one geometry element: optional asset metadata, one shape child held in Item, any extra
 * children, and id and name attributes. XmlSerializer decides the class of Item from the name of
 * the child element.
 */
using System;
using System.Xml.Serialization;

namespace ZenviNor.FileFormats.Collada.FileParser.Elements
{
    [Serializable]
    [XmlType(TypeName = "geometry_type")]
    public class Geometry : ColladaElement
    {
        private Asset _asset;
        private object _item;
        private Extra[] _extra;
        private string _id;
        private string _name;

        [XmlElement("asset")]
        public Asset Asset
        {
            get
            {
                return this._asset;
            }
            set
            {
                this._asset = value;
            }
        }

        /// <summary>
        /// Reading maps brep, convex_mesh, mesh or spline to Brep, ConvexMesh, Mesh or Spline, and
        /// writing goes the other way. So Item must hold one of those four types or be null, and
        /// null writes no shape element.
        /// </summary>
        [XmlElement("brep", typeof (Brep))]
        [XmlElement("convex_mesh", typeof (ConvexMesh))]
        [XmlElement("mesh", typeof (Mesh))]
        [XmlElement("spline", typeof (Spline))]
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

        /// <summary>
        /// The extras follow the shape child inline, with no wrapper element.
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

        [XmlAttribute(DataType = "ID", AttributeName = "id")]
        public string Id
        {
            get
            {
                return this._id;
            }
            set
            {
                this._id = value;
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
    }
}
