/*
 * The float child of a float-or-param choice: an optional sid attribute and the number itself.
 */
using System;
using System.Xml.Serialization;

namespace ZenviNor.FileFormats.Collada.FileParser.Elements
{
    [Serializable]
    [XmlType(AnonymousType = true)]
    public class FxCommonFloatOrParameterFloat : ColladaElement
    {
        private string _sid;
        private string _value;

        [XmlAttribute(DataType = "NCName", AttributeName = "sid")]
        public string Sid
        {
            get
            {
                return this._sid;
            }
            set
            {
                this._sid = value;
            }
        }

        /// <summary>
        /// Kept as raw element text rather than as a float, so reading does not reject a malformed
        /// number; callers parse it themselves.
        /// </summary>
        [XmlText]
        public string Value
        {
            get
            {
                return this._value;
            }
            set
            {
                this._value = value;
            }
        }
    }
}
