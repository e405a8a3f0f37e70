/*
 * Holds an idref_array element: id, name and count attributes plus a body of whitespace-separated
 * ID references kept as one string. Like FloatArray, it pairs a count attribute with raw text and
 * implements ICountedText.
 */
using System;
using System.Xml.Serialization;

namespace ZenviNor.FileFormats.Collada.FileParser.Elements
{
    [Serializable]
    [XmlType(TypeName = "idref_array_type")]
    public class IdRefArray : ColladaElement, ICountedText
    {
        private string _id;
        private string _name;
        /// <summary>
        /// A missing count reads as 0. The shown code never compares it with the number of
        /// references in Text.
        /// </summary>
        private ulong _count;
        private string _text;

        [XmlAttribute(DataType = "ID", AttributeName = "id")]
        public string Id
        {
            get
            {
                return this._id;
            }
            set
            {
                this._id = value;
            }
        }

        [XmlAttribute(DataType = "token", AttributeName = "name")]
        public string Name
        {
            get
            {
                return this._name;
            }
            set
            {
                this._name = value;
            }
        }

        [XmlAttribute(AttributeName = "count")]
        public ulong Count
        {
            get
            {
                return this._count;
            }
            set
            {
                this._count = value;
            }
        }

        /// <summary>
        /// The IDREFS data type marks the body with that XSD type, and a body such as "a b c" stays
        /// one string.
        /// </summary>
        [XmlText(DataType = "IDREFS")]
        public string Text
        {
            get
            {
                return this._text;
            }
            set
            {
                this._text = value;
            }
        }
    }
}
