/*
 * Maps a technique element by its profile attribute only. Being an anonymous XML type, it adds no
 * named type to generated schema.
 */
using System;
using System.Xml.Serialization;
namespace ZenviNor.FileFormats.Collada.FileParser.Elements
{
    [XmlType(AnonymousType = true)]
    [Serializable]
    public class Technique : ColladaElement
    {
        private string profile;
        [XmlAttribute("profile")]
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
    }
}
