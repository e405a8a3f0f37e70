/*
 * Maps a surface_curves_type element for XmlSerializer. Each repeated curve child becomes one
 * entry of Curve and each extra child one entry of Extra, with no wrapper element around either
 * list.
 */
using System;
using System.Xml.Serialization;
namespace ZenviNor.FileFormats.Collada.FileParser.Elements
{
    [XmlType("surface_curves_type")]
    [Serializable]
    public class SurfaceCurves : ColladaElement
    {
        private Curve[] curves;
        private Extra[] extras;
        [XmlElement("curve")]
        public Curve[] Curve
        {
            get
            {
                return curves;
            }
            set
            {
                curves = value;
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
