/*
 * Maps a COLLADA plane element, holding its equation and extras. CreateHandler returns a
 * CadObjectFactory constructed with the plane.
 */
using System;
using ZenviNor.FileFormats.Collada.FileParser.PExtra;
using System.Xml.Serialization;

namespace ZenviNor.FileFormats.Collada.FileParser.Elements
{
    [XmlType("plane_type")]
    [Serializable]
    public class Plane : ColladaElement
    {
        private string equation;

        private Extra[] extra;

        /// <summary>
        /// The equation text stays one unparsed string; for example, "0 0 1 0" is not split into
        /// numbers here.
        /// </summary>
        [XmlElement("equation")]
        public string Equation
        {
            get
            {
                return equation;
            }
            set
            {
                equation = value;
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
            return new CadObjectFactory(this);
        }
    }
}
