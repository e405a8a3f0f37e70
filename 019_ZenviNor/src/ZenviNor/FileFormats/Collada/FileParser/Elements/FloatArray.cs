/*
 * Holds one float_array element for XmlSerializer, with id, name, count, digits and magnitude
 * taken from attributes and the numbers kept unparsed in Text. The constructor seeds digits and
 * magnitude with the same values that the DefaultValue attributes declare. So an element without
 * those attributes reads back as 6 and 38, and writing such an instance leaves them out again.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace ZenviNor.FileFormats.Collada.FileParser.Elements
{
    [Serializable]
    [XmlType(TypeName = "float_array_type")]
    public class FloatArray : ColladaElement, ICountedText
    {
        private string _id;
        private string _name;
        /// <summary>
        /// Parsed as an unsigned long. A missing count attribute leaves 0, and nothing here checks
        /// it against how many values Text holds.
        /// </summary>
        private ulong _count;
        private int _digits;
        private short _magnitude;
        private string _text;

        public FloatArray()
        {
            this._digits = 6;
            this._magnitude = 38;
        }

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

        [DefaultValue(typeof (int), "6")]
        [XmlAttribute(AttributeName = "digits")]
        public int Digits
        {
            get
            {
                return this._digits;
            }
            set
            {
                this._digits = value;
            }
        }

        [DefaultValue(typeof (short), "38")]
        [XmlAttribute(AttributeName = "magnitude")]
        public short Magnitude
        {
            get
            {
                return this._magnitude;
            }
            set
            {
                this._magnitude = value;
            }
        }

        /// <summary>
        /// The whole body, such as "1 0.5 2", is kept as one string; no splitting or parsing
        /// happens in this class.
        /// </summary>
        [XmlText]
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
