/*
 * Holds the portions that ExtendedParagraph groups into one visual line, kept in portion order.
 */
namespace GalnoRas.Annotation.Projects.Slides.Models
{
  using System;
  using System.Collections.Generic;
  using System.Xml.Serialization;

  [Serializable]
    [System.Runtime.InteropServices.ComVisible(false)]

    public class LineOfExtendedPortions
    {
        private List<ExtendedPortion> _ePortions;
        private float _height;

        [XmlElement]
        public List<ExtendedPortion> EPortions
        {
            get { return _ePortions; }
            set { _ePortions = value; }
        }

        [XmlElement]
        public float Height
        {
            get { return _height; }
            set { _height = value; }
        }
    }
}
