/*
 * Holds a COLLADA name_array element: the id, name and count attributes plus the raw text of the
 * names, with no parsing or checks.
 */
using System;
using System.Xml.Serialization;

namespace ZenviNor.FileFormats.Collada.FileParser.Elements
{
    [XmlType("name_array_type")]
    [Serializable]
    public class NameArray : ColladaElement, ICountedText
    {
        private string id;

        private string name;

        private ulong count;

        private string text;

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
        /// Stored as read and never compared with Text, so count="3" over the text "a b" keeps 3. A
        /// missing attribute leaves 0.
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
        /// The names stay one unsplit string, and splitting them on whitespace is left to whoever
        /// reads Text.
        /// </summary>
        [XmlText]
        public string Text
        {
            get
            {
                return text;
            }
            set
            {
                text = value;
            }
        }
    }
}
