/*
 * Holds a COLLADA orient element's text exactly as read, leaving any numbers in it unparsed for
 * the caller.
 */
using System;
using System.Xml.Serialization;

namespace ZenviNor.FileFormats.Collada.FileParser.Elements
{
    [XmlType("orient_type")]
    [Serializable]
    public class Orient : ColladaElement
    {
        private string text;

        [XmlText]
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
