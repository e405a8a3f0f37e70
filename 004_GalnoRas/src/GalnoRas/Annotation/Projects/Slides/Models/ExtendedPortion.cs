/*
 * Pairs one slide portion with the paragraph that grouped it. ExtendedParagraph creates each
 * instance while building lines and only later sets Rectangle in CalculateRectangles, so Rectangle
 * is empty until then.
 */
namespace GalnoRas.Annotation.Projects.Slides.Models
{
  using System;
  using System.Drawing;
  using System.Xml.Serialization;
  using Aspose.Slides;

  [Serializable]
    [System.Runtime.InteropServices.ComVisible(false)]

    public class ExtendedPortion
    {
        private IPortion _original;
        private RectangleF _rectangle;
        private ExtendedParagraph _extendedParagraph;

        internal ExtendedPortion(IPortion original, ExtendedParagraph ep)
        {
            Original = original;
            ExtendedParagraph = ep;
        }

        [XmlElement]
        public IPortion Original
        {
            get { return _original; }
            private set { _original = value; }
        }

        /// <summary>
        /// Holds shape-offset coordinates, with a height equal to the portion's effective font
        /// height.
        /// </summary>
        [XmlElement]
        public RectangleF Rectangle
        {
            get { return _rectangle; }
            set { _rectangle = value; }
        }

        [XmlElement]
        public ExtendedParagraph ExtendedParagraph
        {
            get { return _extendedParagraph; }
            set { _extendedParagraph = value; }
        }
    }
}
