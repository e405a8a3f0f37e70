/*
 * Maps a technique hint as three NCName attributes: platform, profile and ref, the last exposed as
 * Reference. All three are optional strings that stay null when absent.
 */
using System;
using System.Xml.Serialization;
namespace ZenviNor.FileFormats.Collada.FileParser.Elements
{
    [XmlType(AnonymousType = true)]
    [Serializable]
    public class TechniqueHint : ColladaElement
    {
        private string platform;
        private string profile;
        private string reference;
        [XmlAttribute("platform", DataType = "NCName")]
        public string Platform
        {
            get
            {
                return platform;
            }
            set
            {
                platform = value;
            }
        }
        [XmlAttribute("profile", DataType = "NCName")]
        public string Profile
        {
            get
            {
                return profile;
            }
            set
            {
                profile = value;
            }
        }
        /// <summary>
        /// The XML attribute is ref while the property is Reference. The NCName data type marks the
        /// value as a colon-free XML name in generated schema.
        /// </summary>
        [XmlAttribute("ref", DataType = "NCName")]
        public string Reference
        {
            get
            {
                return reference;
            }
            set
            {
                reference = value;
            }
        }
    }
}
