/*
 * Maps a COLLADA pcurves element: inputs with offsets, a vcount list, one p index block, extras,
 * and the id, name and count attributes. It has no CreateHandler override of its own. Everything
 * is kept as read, so any link between count, vcount and p is left to callers.
 */
using System;
using ZenviNor.FileFormats.Collada.FileParser.PExtra;
using System.Xml.Serialization;

namespace ZenviNor.FileFormats.Collada.FileParser.Elements
{
    [XmlType("pcurves_type")]
    [Serializable]
    public class ParametricCurves : ColladaElement
    {
        private InputLocalOffset[] input;

        private string edgeCount;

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
        /// Maps the vcount element to a raw string under the name EdgeCount. Its numbers are not
        /// split or parsed, so "2 3" stays one string for the caller to tokenize.
        /// </summary>
        [XmlElement("vcount")]
        public string EdgeCount
        {
            get
            {
                return edgeCount;
            }
            set
            {
                edgeCount = value;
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
        /// Stored as read and not checked against vcount. A missing attribute leaves 0, and a
        /// non-numeric value makes deserialization fail.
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
    }
}
