/*
 * Maps an edges_type element. XmlSerializer fills the offset inputs, a p block of primitives,
 * extra data and the id, name and count attributes, and CreateWriter hands the instance to a
 * ColladaEdgeAdapter.
 */
using System;
using System.Xml.Serialization;

namespace ZenviNor.FileFormats.Collada.FileParser.Elements
{
    [Serializable]
    [XmlType("edges_type")]
    public class Edges : ColladaElement
    {
        private InputLocalOffset[] input;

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
        /// The p element maps to a single Primitives object rather than an array.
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
        /// Count is an unsigned 64-bit value, so a negative or non-numeric count attribute makes
        /// reading throw, and an absent attribute leaves it at 0. Nothing here checks it against
        /// the number of primitives.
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
            return new ColladaEdgeAdapter(this);
        }
    }
}
