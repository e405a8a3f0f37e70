/*
 * Maps a COLLADA parabola element's focal value and extras. CreateHandler gives the parser a
 * CadObjectFactory7 constructed with it.
 */
using System;
using ZenviNor.FileFormats.Collada.FileParser.PExtra;
using System.Xml.Serialization;

namespace ZenviNor.FileFormats.Collada.FileParser.Elements
{
    [XmlType("parabola_type")]
    [Serializable]
    public class Parabola : ColladaElement
    {
        private double focal;

        private Extra[] extra;

        /// <summary>
        /// XmlSerializer parses this value in invariant culture, so "0.5" reads as 0.5 whatever the
        /// locale. A missing focal element leaves 0.
        /// </summary>
        [XmlElement("focal")]
        public double Focal
        {
            get
            {
                return focal;
            }
            set
            {
                focal = value;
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

        internal override ElementHolder CreateHandler()
        {
            return new CadObjectFactory7(this);
        }
    }
}
