/*
 * Maps a COLLADA mesh element for XmlSerializer: source, vertices, primitive and extra children
 * fill the four properties, and CreateHandler gives the parser a MaterialBinding constructed with
 * the mesh. Nothing here checks the references between sources, vertices and primitives.
 */
using System;
using ZenviNor.FileFormats.Collada.FileParser.PExtra;
using System.Xml.Serialization;

namespace ZenviNor.FileFormats.Collada.FileParser.Elements
{
    [XmlType("mesh_type")]
    [Serializable]
    public class Mesh : ColladaElement
    {
        private Source[] sources;

        private Vertices vertices;

        private object[] items;

        private Extra[] extra;

        [XmlElement("source")]
        public Source[] Source
        {
            get
            {
                return sources;
            }
            set
            {
                sources = value;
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
        /// All primitive blocks share one array in document order, so mixed kinds such as triangles
        /// then lines stay interleaved. On writing, each entry's runtime type picks its element
        /// name, and an object of any other type fails serialization.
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

        internal override ElementHolder CreateHandler()
        {
            return new MaterialBinding(this);
        }
    }
}
