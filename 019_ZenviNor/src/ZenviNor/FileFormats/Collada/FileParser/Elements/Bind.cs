/*
 * Maps a bind element's semantic and target attributes onto strings for XmlSerializer, with no
 * defaults.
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

    public class Bind : ColladaElement
    {
        private string semanticField;

        private string targetField;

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

        /// <summary>
        /// Both values are stored exactly as read, NCName for semantic and token for target;
        /// nothing here checks their format or resolves the target.
        /// </summary>
        [XmlAttribute(DataType = "token", AttributeName = "target")]

        public string Target
        {
            get
            {
                return this.targetField;
            }
            set
            {
                this.targetField = value;
            }
        }
    }
}
