/*
 * Groups a slide paragraph's portions into visual lines and gives each portion a bounding
 * rectangle. Initialize first runs FillLines, which walks the portions in order, opens a new line
 * when a portion's Y drops more than 5 below the previous one, tracks each line's tallest font
 * height and maps every placed portion to its ExtendedPortion. CalculateRectangles then places the
 * rectangles. It must run second because it needs each line's finished Height.
 */
using System.Collections.Generic;
using Aspose.Slides;
using GalnoRas.Annotation.Utility;

namespace GalnoRas.Annotation.Projects.Slides.Models
{
  using System;
  using System.Drawing;
  using System.Xml.Serialization;

  [Serializable]
    [System.Runtime.InteropServices.ComVisible(false)]

    public class ExtendedParagraph
    {
        private List<LineOfExtendedPortions> _lines;
        private IParagraph _paragraph;
        private PointF _shapeOffset;
        private SerializableDictionary<IPortion, ExtendedPortion> _portionToExtended;
        private IShape _shape;

        internal ExtendedParagraph(IParagraph paragraph, PointF shapeOffset, IShape shape)
        {
            Paragraph = paragraph;
            ShapeOffset = shapeOffset;
            Shape = shape;

            Initialize();
        }

        [XmlElement]
        public List<LineOfExtendedPortions> Lines
        {
            get { return _lines; }
            private set { _lines = value; }
        }

        [XmlElement]
        public IParagraph Paragraph
        {
            get { return _paragraph; }
            private set { _paragraph = value; }
        }

        [XmlElement]
        public PointF ShapeOffset
        {
            get { return _shapeOffset; }
            private set { _shapeOffset = value; }
        }

        [XmlElement]
        public SerializableDictionary<IPortion, ExtendedPortion> PortionToExtended
        {
            get { return _portionToExtended; }
            private set { _portionToExtended = value; }
        }

        [XmlElement]
        public IShape Shape
        {
            get { return _shape; }
            private set { _shape = value; }
        }

        internal void Initialize()
        {
            Lines = new List<LineOfExtendedPortions>();
            PortionToExtended = new SerializableDictionary<IPortion, ExtendedPortion>();
            FillLines();
            CalculateRectangles();
        }

        /// <summary>
        /// Rectangles are in shape-offset coordinates. X is the portion's X plus ShapeOffset.X, and
        /// the top is chosen so the bottom edge sits at the portion's own Y plus the line height.
        /// </summary>
        private void CalculateRectangles()
        {
            foreach (LineOfExtendedPortions line in Lines)
            {
                float realPadding = 0;
                for (int i = 0; i < line.EPortions.Count; i++)
                {
                    ExtendedPortion portion = line.EPortions[i];
                    PointF coords = portion.Original.GetCoordinates();
                    coords.X += realPadding;

                    float fontHeight = portion.Original.PortionFormat.GetEffective().FontHeight;
                    float width;
                    // Width is the gap to the next portion's X: portions at X 10 and 40 give the
                    // first a width of 30. The last portion on a line has no neighbour, so it gets
                    // a third of its font height (18 gives 6).
                    if (i < (line.EPortions.Count - 1))
                    {
                        PointF nextCoordinates = line.EPortions[i + 1].Original.GetCoordinates();
                        width = (nextCoordinates.X + realPadding) - coords.X;
                    }
                    else
                    {
                        width = fontHeight / 3;
                    }

                    // Example: ShapeOffset.Y 50, portion Y 100, line Height 24 and FontHeight 18
                    // give a top of 156 and a bottom of 174. A smaller font is pushed down by its
                    // difference from the line's tallest font.
                    PointF currentCoordinates = new PointF(
                        ShapeOffset.X + coords.X,
                        ShapeOffset.Y + coords.Y + line.Height - fontHeight);
                    portion.Rectangle = new RectangleF(
                        currentCoordinates.X, currentCoordinates.Y, width, fontHeight);
                }
            }
        }

        private void FillLines()
        {
            Lines = new List<LineOfExtendedPortions>();
            // An empty paragraph leaves Lines empty, so CalculateRectangles then does nothing.
            if (Paragraph.Portions.Count == 0) return;
            LineOfExtendedPortions lineExt = null;
            int i;
            ExtendedPortion extendedPortion, epFirstOnLine;
            float previousY = 0;
            for (i = 0; i < Paragraph.Portions.Count; i++)
            {
                float currentY;
                // A portion whose coordinates can't be read is skipped entirely: it joins no line
                // and gets no rectangle, and previousY keeps the last readable portion's Y.
                try
                {
                    currentY = Paragraph.Portions[i].GetCoordinates().Y;
                }
                catch (Exception)
                {
                    continue;
                }

                if (lineExt != null)
                {
                    // Only a downward jump of more than 5 closes the line: after Y 100, a Y of 106
                    // closes it, while 104 or any smaller Y stays. The closing portion then falls
                    // through to the block below, which opens the new line with it.
                    if (currentY > previousY + 5)
                    {
                        Lines.Add(lineExt);
                        lineExt = null;
                    }
                    else
                    {
                        extendedPortion = new ExtendedPortion(Paragraph.Portions[i], this);
                        PortionToExtended.Add(extendedPortion.Original, extendedPortion);
                        lineExt.EPortions.Add(extendedPortion);
                        float epHeight = Paragraph.Portions[i].PortionFormat.GetEffective().FontHeight;
                        if (lineExt.Height < epHeight)
                        {
                            lineExt.Height = epHeight;
                        }
                    }
                }

                // Runs for the first readable portion and for the one that just closed a line.
                // Height starts at that portion's font height and grows in the branch above.
                if (lineExt == null)
                {
                    lineExt = new LineOfExtendedPortions();
                    lineExt.EPortions = new List<ExtendedPortion>();
                    epFirstOnLine = new ExtendedPortion(Paragraph.Portions[i], this);
                    PortionToExtended.Add(epFirstOnLine.Original, epFirstOnLine);
                    lineExt.EPortions.Add(epFirstOnLine);
                    lineExt.Height = Paragraph.Portions[i].PortionFormat.GetEffective().FontHeight;
                }

                previousY = currentY;
            }

            // The last line is never closed inside the loop, so it is added here.
            if (lineExt != null)
            {
                Lines.Add(lineExt);
            }
        }
    }
}
