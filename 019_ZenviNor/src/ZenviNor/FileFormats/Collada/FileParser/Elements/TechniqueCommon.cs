/*
 * Maps a technique_common block holding one accessor child. Only that child is bound here, and
 * Accessor stays null when the element is absent.
 */
using System;
using System.Xml.Serialization;
namespace ZenviNor.FileFormats.Collada.FileParser.Elements
{
    [XmlType(AnonymousType = true)]
    [Serializable]
    public class TechniqueCommon : ColladaElement
    {
        private Accessor accessor;
        [XmlElement("accessor")]
        public Accessor Accessor
        {
            get
            {
                return accessor;
            }
            set
            {
                accessor = value;
            }
        }
    }
}
