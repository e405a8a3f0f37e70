/*
 * Groups the input entries and optional extra blocks of a control vertices element, each read from
 * repeated child elements that have no wrapper element.
 */
using System;
using System.Xml.Serialization;

namespace ZenviNor.FileFormats.Collada.FileParser.Elements
{
    [Serializable]
    [XmlType(AnonymousType = true)]
    public class ControlVertices : ColladaElement
    {
        private InputLocal[] input;

        private Extra[] extra;

        /// <summary>
        /// The array stays null, not empty, when no input element is present.
        /// </summary>
        [XmlElement("input")]
        public InputLocal[] Input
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
    }
}
