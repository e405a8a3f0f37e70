/*
 * Maps a COLLADA polygons element: shared inputs, one entry per polygon or polygon with holes,
 * extras, and the name, count and material attributes. CreateHandler gives the parser a
 * ColladaMaterialBinding2 constructed with the element. Nothing here checks that count matches the
 * number of entries.
 */
using System;
using ZenviNor.FileFormats.Collada.FileParser.PExtra;
using System.Xml.Serialization;

namespace ZenviNor.FileFormats.Collada.FileParser.Elements
{
    [XmlType("polygons_type")]
    [Serializable]
    public class Polygons : ColladaElement
    {
        private InputLocalOffset[] input;

        private object[] items;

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
        /// Plain p entries and ph entries share one array in document order. On writing, the
        /// runtime type alone decides which element name is used, and an object of any other type
        /// fails serialization.
        /// </summary>
        [XmlElement("p", typeof(Primitives))]
        [XmlElement("ph", typeof(PrimitivesWithHoles))]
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
        /// Stored without checks, and a missing count leaves 0.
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

        /// <summary>
        /// Holds only the symbol name as text; it is not resolved to a material here.
        /// </summary>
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
            return new ColladaMaterialBinding2(this);
        }
    }
}
