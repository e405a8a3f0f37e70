/*
 * Describes one input with an offset: the offset, semantic, source and an optional set attribute.
 * The set value uses the XmlSerializer Specified pattern, in which a bool flag records whether set
 * was read and decides whether it is written.
 */
using System;
using System.Xml.Serialization;

namespace ZenviNor.FileFormats.Collada.FileParser.Elements
{
    [XmlType(TypeName = "input_local_offset_type")]
    [Serializable]
    public class InputLocalOffset : ColladaElement
    {
        /// <summary>
        /// A missing offset attribute reads as 0, and the value is always written because it has no
        /// Specified flag or default.
        /// </summary>
        private ulong _offset;
        private string _semantic;
        private string _source;
        private ulong _set;
        private bool _setSpecified;

        [XmlAttribute(AttributeName = "offset")]
        public ulong Offset
        {
            get
            {
                return this._offset;
            }
            set
            {
                this._offset = value;
            }
        }

        [XmlAttribute(DataType = "NMTOKEN", AttributeName = "semantic")]
        public string Semantic
        {
            get
            {
                return this._semantic;
            }
            set
            {
                this._semantic = value;
            }
        }

        [XmlAttribute(AttributeName = "source")]
        public string Source
        {
            get
            {
                return this._source;
            }
            set
            {
                this._source = value;
            }
        }

        [XmlAttribute(AttributeName = "set")]
        public ulong SingleSet
        {
            get
            {
                return this._set;
            }
            set
            {
                this._set = value;
            }
        }

        /// <summary>
        /// XmlSerializer pairs this flag with SingleSet by name. It turns true when a set attribute
        /// is read, and set is written only while the flag is true.
        /// </summary>
        [XmlIgnore]
        public bool SingleSetSpecified
        {
            get
            {
                return this._setSpecified;
            }
            set
            {
                this._setSpecified = value;
            }
        }

        /// <summary>
        /// Reads and writes the same field as SingleSetSpecified, so changing either one changes
        /// the other.
        /// </summary>
        [XmlIgnore]
        public bool SetSpecified
        {
            get
            {
                return this._setSpecified;
            }
            set
            {
                this._setSpecified = value;
            }
        }
    }
}
