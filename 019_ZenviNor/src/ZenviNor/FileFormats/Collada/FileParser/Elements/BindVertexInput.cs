/*
 * Maps a bind_vertex_input element for XmlSerializer: the semantic and input_semantic strings plus
 * an optional numeric input_set. The optional number follows the XmlSerializer Specified pattern.
 * InputSet carries the value, and InputSetSpecified, which is ignored in the XML, records whether
 * the attribute exists.
 */
using ZenviNor.FileFormats.Collada.FileParser.Enums;

using System;
using System.Xml.Serialization;
using System.Xml.Schema;

namespace ZenviNor.FileFormats.Collada.FileParser.Elements
{
    using System.Xml;

    [Serializable]

    [XmlType(AnonymousType = true)]

    public class BindVertexInput : ColladaElement
    {
        private string semanticField;

        private string inputSemanticField;

        private ulong inputSetField;

        private bool inputSetFieldSpecified;

        [XmlAttribute(DataType = "NCName", AttributeName = "semantic")]

        public string Semantic
        {
            get
            {
                return this.semanticField;
            }
            set
            {
                this.semanticField = value;
            }
        }

        [XmlAttribute(DataType = "NCName", AttributeName = "input_semantic")]

        public string InputSemantic
        {
            get
            {
                return this.inputSemanticField;
            }
            set
            {
                this.inputSemanticField = value;
            }
        }

        [XmlAttribute("input_set")]

        public ulong InputSet
        {
            get
            {
                return this.inputSetField;
            }
            set
            {
                this.inputSetField = value;
            }
        }

        /// <summary>
        /// XmlSerializer sets this to true when it reads input_set and writes input_set only while
        /// it is true. Code that assigns InputSet must also set this flag, or the value is dropped
        /// on write. It is also the only way to tell a missing attribute from input_set="0", since
        /// both leave InputSet at 0.
        /// </summary>
        [XmlIgnore()]

        public bool InputSetSpecified
        {
            get
            {
                return this.inputSetFieldSpecified;
            }
            set
            {
                this.inputSetFieldSpecified = value;
            }
        }
    }

}
