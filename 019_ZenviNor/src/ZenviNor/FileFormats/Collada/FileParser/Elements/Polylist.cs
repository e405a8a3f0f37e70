/*
 * Maps a COLLADA polylist element: inputs with offsets, a vcount string, one p index block,
 * extras, and the name, count and material attributes. CreateHandler gives the parser a
 * MaterialBindingHandler constructed with it. Values are kept as read, with no check that count,
 * vcount and p agree.
 */
using System;
using ZenviNor.FileFormats.Collada.FileParser.PExtra;
using System.Xml.Serialization;

namespace ZenviNor.FileFormats.Collada.FileParser.Elements
{
    [XmlType("polylist_type")]
    [Serializable]
    public class Polylist : ColladaElement
    {
        private InputLocalOffset[] input;

        private string verticesCount;

        private Primitives primitives;

        private Extra[] extra;

        private string name;

        private ulong count;

        private string material;

        [XmlElement("input")]
        public InputLocalOffset[] Input
        {
            get
            {
                return input;
            }
            set
            {
                input = value;
            }
        }

        /// <summary>
        /// Kept as one raw string of per-polygon vertex counts. Under COLLADA, vcount "3 4" with
        /// inputs at offsets 0 and 1 means p holds (3 + 4) × 2 = 14 indices, but nothing here
        /// computes or checks that.
        /// </summary>
        [XmlElement("vcount")]
        public string VerticesCount
        {
            get
            {
                return verticesCount;
            }
            set
            {
                verticesCount = value;
            }
        }

        [XmlElement("p")]
        public Primitives Primitives
        {
            get
            {
                return primitives;
            }
            set
            {
                primitives = value;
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

        /// <summary>
        /// A missing attribute leaves 0. With vcount "3 4" it would be 2, though nothing here
        /// compares the two.
        /// </summary>
        [XmlAttribute("count")]
        public ulong Count
        {
            get
            {
                return count;
            }
            set
            {
                count = value;
            }
        }

        [XmlAttribute(DataType = "NCName", AttributeName = "material")]
        public string Material
        {
            get
            {
                return material;
            }
            set
            {
                material = value;
            }
        }

        internal override ElementHolder CreateHandler()
        {
            return new MaterialBindingHandler(this);
        }
    }
}
