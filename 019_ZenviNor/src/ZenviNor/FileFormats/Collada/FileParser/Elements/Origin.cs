/*
 * Keeps the text content of a COLLADA origin element as one raw string and leaves parsing its
 * values to callers.
 */
using System;
using System.Xml.Serialization;

namespace ZenviNor.FileFormats.Collada.FileParser.Elements
{
    [XmlType("origin_type")]
    [Serializable]
    public class Origin : ColladaElement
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
