/*
 * Maps a token_array_type element: optional id, name and count attributes, plus
 * whitespace-separated tokens kept as one text string. It implements ICountedText alongside
 * ColladaElement.
 */
using System;
using System.Xml.Serialization;
namespace ZenviNor.FileFormats.Collada.FileParser.Elements
{
    [XmlType("token_array_type")]
    [Serializable]
    public class TokenArray : ColladaElement, ICountedText
    {
        private string id;
        private string name;
        private ulong count;
        private string text;
        [XmlAttribute("id", DataType = "ID")]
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
        [XmlAttribute("name", DataType = "token")]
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
        /// Count is read as an unsigned 64-bit value and stored as given. For text "a b c", a
        /// matching file gives count 3, but nothing here counts the tokens.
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
        /// The token data type marks the text as an xs:token string, and the tokens are not split
        /// here.
        /// </summary>
        [XmlText(DataType = "token")]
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
