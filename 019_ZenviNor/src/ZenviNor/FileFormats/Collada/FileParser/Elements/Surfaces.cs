/*
 * Maps a surfaces_type element for XmlSerializer, collecting every surface child into Surface and
 * every extra child into Extra. Either array stays null when the input has no such child, so
 * callers should test for null before iterating.
 */
using System;
using System.Xml.Serialization;
namespace ZenviNor.FileFormats.Collada.FileParser.Elements
{
    [XmlType("surfaces_type")]
    [Serializable]
    public class Surfaces : ColladaElement
    {
        private Surface[] surfaces;
        private Extra[] extras;
        [XmlElement("surface")]
        public Surface[] Surface
        {
            get
            {
                return surfaces;
            }
            set
            {
                surfaces = value;
            }
        }
        [XmlElement("extra")]
        public Extra[] Extra
        {
            get
            {
                return extras;
            }
            set
            {
                extras = value;
            }
        }
    }
}
