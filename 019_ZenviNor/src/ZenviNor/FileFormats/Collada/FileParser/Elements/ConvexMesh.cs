/*
 * Maps a convex_mesh_type element. Sources, a vertices block, a mixed list of primitive groups and
 * extra data are filled by XmlSerializer, and CreateWriter then passes the whole instance to a
 * ColladaMaterialBinding3. The convex_hull_of attribute is carried along as text.
 */
using System;
using System.Xml.Serialization;

namespace ZenviNor.FileFormats.Collada.FileParser.Elements
{
    [Serializable]
    [XmlType("convex_mesh_type")]
    public class ConvexMesh : ColladaElement
    {
        private Source[] source;

        private Vertices vertices;

        /// <summary>
        /// Holds the primitive groups in document order, typed as object because seven element
        /// kinds share this one list.
        /// </summary>
        private object[] items;

        private Extra[] extra;

        private string convexHullOf;

        [XmlElement("source")]
        public Source[] Source
        {
            get
            {
                return source;
            }
            set
            {
                source = value;
            }
        }

        [XmlElement("vertices")]
        public Vertices Vertices
        {
            get
            {
                return vertices;
            }
            set
            {
                vertices = value;
            }
        }

        /// <summary>
        /// On reading, the serializer builds each entry from its element name, so a triangles
        /// element becomes a Triangles and a polylist element a Polylist. On writing, it picks the
        /// name from the runtime type, so an entry whose type is not listed here makes
        /// serialization throw.
        /// </summary>
        [XmlElement("lines", typeof(Lines))]
        [XmlElement("linestrips", typeof(Linestrips))]
        [XmlElement("polygons", typeof(Polygons))]
        [XmlElement("polylist", typeof(Polylist))]
        [XmlElement("triangles", typeof(Triangles))]
        [XmlElement("trifans", typeof(Trifans))]
        [XmlElement("tristrips", typeof(Tristrips))]
        public object[] Items
        {
            get
            {
                return items;
            }
            set
            {
                items = value;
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

        [XmlAttribute(DataType = "anyURI", AttributeName = "convex_hull_of")]
        public string ConvexHullOf
        {
            get
            {
                return convexHullOf;
            }
            set
            {
                convexHullOf = value;
            }
        }

        internal override ElementHolder CreateWriter()
        {
            return new ColladaMaterialBinding3(this);
        }
    }
}
