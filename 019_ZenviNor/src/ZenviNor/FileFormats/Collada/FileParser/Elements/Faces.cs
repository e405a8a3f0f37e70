/*
 * Maps a faces_type element. XmlSerializer sets the offset inputs, a vcount block, a p block,
 * extra data and the id, name and count attributes, and CreateWriter gives the filled instance to
 * a FaceElementState.
 */
using System;
using System.Xml.Serialization;

namespace ZenviNor.FileFormats.Collada.FileParser.Elements
{
    [Serializable]
    [XmlType("faces_type")]
    public class Faces : ColladaElement
    {
        private InputLocalOffset[] input;

        private string wiresCount;

        private Primitives primitives;

        private Extra[] extra;

        private string id;

        private string name;

        private ulong count;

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
        /// WiresCount maps the vcount element and keeps its text unparsed as a string, so any code
        /// that needs numbers from it must convert the text itself.
        /// </summary>
        [XmlElement("vcount")]
        public string WiresCount
        {
            get
            {
                return wiresCount;
            }
            set
            {
                wiresCount = value;
            }
        }

        /// <summary>
        /// As in Edges, the p element maps to one Primitives object rather than an array.
        /// </summary>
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

        /// <summary>
        /// Count is a ulong, so an absent count attribute leaves it at 0, and a negative or
        /// non-numeric value makes deserialization throw instead of storing anything.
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

        internal override ElementHolder CreateWriter()
        {
            return new FaceElementState(this);
        }
    }
}
