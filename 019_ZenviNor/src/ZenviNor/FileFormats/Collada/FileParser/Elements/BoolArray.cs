/*
 * Maps a bool_array_type element for XmlSerializer: id, name and count attributes plus the
 * element's text, which is kept as one unparsed string. It also implements ICountedText. Count is
 * the declared number of values, and nothing in this class checks that it matches the text.
 */
using ZenviNor.FileFormats.Collada.FileParser.Enums;
using ZenviNor.FileFormats.Collada.FileParser.Exceptions;
using ZenviNor.FileFormats.Collada.FileParser.Utils;

using System;
using System.Xml.Serialization;

namespace ZenviNor.FileFormats.Collada.FileParser.Elements
{
    using System.Xml;

    [Serializable]

    [XmlType("bool_array_type")]

    public class BoolArray : ColladaElement, ICountedText
    {
        private string idField;

        private string nameField;

        private ulong countField;

        private string textField;

        [XmlAttribute(DataType = "ID", AttributeName = "id")]

        public string Id
        {
            get
            {
                return this.idField;
            }
            set
            {
                this.idField = value;
            }
        }

        [XmlAttribute(DataType = "token", AttributeName = "name")]

        public string Name
        {
            get
            {
                return this.nameField;
            }
            set
            {
                this.nameField = value;
            }
        }

        /// <summary>
        /// Count has no DefaultValue, so it is always written, even as 0.
        /// </summary>
        [XmlAttribute("count")]

        public ulong Count
        {
            get
            {
                return this.countField;
            }
            set
            {
                this.countField = value;
            }
        }

        /// <summary>
        /// XmlText maps the element's character content, so all the values arrive here as a single
        /// string; this class does no splitting or parsing.
        /// </summary>
        [XmlText()]

        public string Text
        {
            get
            {
                return this.textField;
            }
            set
            {
                this.textField = value;
            }
        }
    }

}
