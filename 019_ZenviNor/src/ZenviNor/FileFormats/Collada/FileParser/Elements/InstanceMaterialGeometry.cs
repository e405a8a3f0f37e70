/*
 * Maps the XML type instance_material_type. The symbol and target attributes pair a name with a
 * material reference, and optional sid and name attributes follow. Repeated bind,
 * bind_vertex_input and extra children appear inline without wrappers and keep their document
 * order.
 */
using System;
using System.Xml.Serialization;

namespace ZenviNor.FileFormats.Collada.FileParser.Elements
{
    [Serializable]
    [XmlType(TypeName = "instance_material_type")]
    public class InstanceMaterialGeometry : ColladaElement
    {
        /// <summary>
        /// Holds the bind children in the order they appear in the document.
        /// </summary>
        private Bind[] _bind;
        private BindVertexInput[] _bindVertexInput;
        private Extra[] _extra;
        private string _symbol;
        private string _target;
        private string _sid;
        private string _name;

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

        /// <summary>
        /// Each bind_vertex_input child is read into its own BindVertexInput object, in document
        /// order.
        /// </summary>
        [XmlElement("bind_vertex_input")]
        public BindVertexInput[] BindVertexInput
        {
            get
            {
                return this._bindVertexInput;
            }
            set
            {
                this._bindVertexInput = value;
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
        /// Typed as NCName, a bare name, while target is typed as anyURI; neither is matched
        /// against other elements here.
        /// </summary>
        [XmlAttribute(DataType = "NCName", AttributeName = "symbol")]
        public string Symbol
        {
            get
            {
                return this._symbol;
            }
            set
            {
                this._symbol = value;
            }
        }

        /// <summary>
        /// Kept as written, for example a fragment such as #material1, and not resolved to a
        /// material object by this class.
        /// </summary>
        [XmlAttribute(DataType = "anyURI", AttributeName = "target")]
        public string Target
        {
            get
            {
                return this._target;
            }
            set
            {
                this._target = value;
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
    }
}
