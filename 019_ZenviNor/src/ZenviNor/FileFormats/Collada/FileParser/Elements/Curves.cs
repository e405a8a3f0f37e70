/*
 * Collects repeated curve elements and optional extra blocks into two arrays, each left null when
 * its element is absent; the class declares no writer of its own.
 */
using System;
using System.Xml.Serialization;

namespace ZenviNor.FileFormats.Collada.FileParser.Elements
{
    [Serializable]
    [XmlType("curves_type")]
    public class Curves : ColladaElement
    {
        private Curve[] curve;

        private Extra[] extra;

        [XmlElement("curve")]
        public Curve[] Curve
        {
            get
            {
                return curve;
            }
            set
            {
                curve = value;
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
