/*
 * Maps a COLLADA node element, including its child nodes, so a whole scene hierarchy deserializes
 * as a tree of Node objects. Transforms, instances, extras and attributes each go into their own
 * property, and CreateHandler hands the node to an OwnedElement when the parser asks for a
 * handler. The constructor and the DefaultValue on Type together decide how a missing type
 * attribute is read and written.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using ZenviNor.FileFormats.Collada.FileParser.PExtra;

namespace ZenviNor.FileFormats.Collada.FileParser.Elements
{
    [XmlType("node_type")]
    [Serializable]
    public class Node : ColladaElement
    {
        private Asset asset;

        private object[] transformItems;

        private InstanceCamera[] instanceCamera;

        private InstanceGeometry[] instanceGeometry;

        private InstanceLight[] instanceLight;

        private InstanceNode[] instanceNode;

        private Node[] nodes;

        private Extra[] extra;

        private string id;

        private string name;

        private string sid;

        private EnumNode type;

        private string[] layer;

        /// <summary>
        /// Setting NODE here matters because XmlSerializer never applies DefaultValue when reading.
        /// Without it, a node with no type attribute would be left with the enum's zero value.
        /// </summary>
        public Node()
        {
            type = EnumNode.NODE;
        }

        [XmlElement("asset")]
        public Asset Asset
        {
            get
            {
                return asset;
            }
            set
            {
                asset = value;
            }
        }

        /// <summary>
        /// Keeps every transform in one array in document order. The order matters: translate then
        /// rotate places a node differently from rotate then translate, so entries must not be
        /// sorted or regrouped by kind.
        /// </summary>
        [XmlElement("lookat", typeof(Lookat))]
        [XmlElement("matrix", typeof(Matrix))]
        [XmlElement("rotate", typeof(Rotate))]
        [XmlElement("scale", typeof(Scale))]
        [XmlElement("skew", typeof(Skew))]
        [XmlElement("translate", typeof(Translate))]
        public object[] TransformItems
        {
            get
            {
                return transformItems;
            }
            set
            {
                transformItems = value;
            }
        }

        [XmlElement("instance_camera")]
        public InstanceCamera[] InstanceCamera
        {
            get
            {
                return instanceCamera;
            }
            set
            {
                instanceCamera = value;
            }
        }

        [XmlElement("instance_geometry")]
        public InstanceGeometry[] InstanceGeometry
        {
            get
            {
                return instanceGeometry;
            }
            set
            {
                instanceGeometry = value;
            }
        }

        [XmlElement("instance_light")]
        public InstanceLight[] InstanceLight
        {
            get
            {
                return instanceLight;
            }
            set
            {
                instanceLight = value;
            }
        }

        [XmlElement("instance_node")]
        public InstanceNode[] InstanceNode
        {
            get
            {
                return instanceNode;
            }
            set
            {
                instanceNode = value;
            }
        }

        /// <summary>
        /// Child nodes nest recursively. Code that walks the tree must recurse, and it should treat
        /// a missing array as no children.
        /// </summary>
        [XmlElement("node")]
        public Node[] Nodes
        {
            get
            {
                return nodes;
            }
            set
            {
                nodes = value;
            }
        }

        [XmlElement("extra")]
        public Extra[] Extra
        {
            get
            {
                return extra;
            }
            set
            {
                extra = value;
            }
        }

        [XmlAttribute(DataType = "ID", AttributeName = "id")]
        public string Id
        {
            get
            {
                return id;
            }
            set
            {
                id = value;
            }
        }

        [XmlAttribute(DataType = "token", AttributeName = "name")]
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }

        [XmlAttribute(DataType = "NCName", AttributeName = "sid")]
        public string Sid
        {
            get
            {
                return sid;
            }
            set
            {
                sid = value;
            }
        }

        /// <summary>
        /// When Type equals NODE, the attribute is left out on writing, so a round trip drops an
        /// explicit type="NODE". Reading the output back still gives NODE because the constructor
        /// sets it.
        /// </summary>
        [XmlAttribute("type")]
        [DefaultValue(EnumNode.NODE)]
        public EnumNode Type
        {
            get
            {
                return type;
            }
            set
            {
                type = value;
            }
        }

        /// <summary>
        /// Because this attribute is a string array, its value is a whitespace-separated list:
        /// layer="bg fx" reads as two entries, "bg" and "fx".
        /// </summary>
        [XmlAttribute(DataType = "Name", AttributeName = "layer")]
        public string[] Layer
        {
            get
            {
                return layer;
            }
            set
            {
                layer = value;
            }
        }

        internal override ElementHolder CreateHandler()
        {
            return new OwnedElement(this);
        }
    }
}
