/*
 * Maps a technique override through two NCName attributes: ref, held in Reference, and pass.
 * XmlSerializer sets both as plain strings, each null when its attribute is absent, and nothing
 * here checks what they refer to.
 */
using System;
using System.Xml.Serialization;
namespace ZenviNor.FileFormats.Collada.FileParser.Elements
{
    [XmlType(AnonymousType = true)]
    [Serializable]
    public class TechniqueOverride : ColladaElement
    {
        private string reference;
        private string pass;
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
        [XmlAttribute("pass", DataType = "NCName")]
        public string Pass
        {
            get
            {
                return pass;
            }
            set
            {
                pass = value;
            }
        }
    }
}
