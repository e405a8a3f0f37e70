/*
 * Models one answer bubble of a recognized form: CreateTransform maps its template rectangle
 * through a homography onto the scanned page, ApplyImageData counts the dark pixels of the
 * binarized image inside it, and ApplyThreshold then marks it filled from the dark share.
 * ApplyImageData must run before ApplyThreshold, because the threshold compares BlackPixelsCount
 * with Area.
 */
using System;
using Aspose.OMR.Model.Elementary;

namespace Aspose.OMR.Model
{
    class Bubble
    {
        internal string UniqueName;

        internal Bubble(string uniqueName, BoundingBox boundingBox, string questionName, string value)
        {
            this.UniqueName = uniqueName;
            BoundingBox = boundingBox;
            QuestionName = questionName;
            Value = value;
            IsFilled = false;
        }

        public int Area { get; set; }
        public BoundingBox BoundingBox { get; set; }
        public bool IsFilled { get; set; }
        public string QuestionName { get; set; }
        public string Value { get; set; }
        public int BlackPixelsCount { get; set; }
        internal int ChoiceBoxIndex { get; set; }
        internal bool GridBubble { get; set; }

        /// <summary>
        /// A size set on the bubble itself wins over the element-wide size. Corners are listed
        /// top-left, bottom-left, bottom-right, top-right, which is the order the BoundingBox
        /// constructor expects. A non-negative choiceBoxIndex marks the bubble as part of a grid;
        /// the default -1 leaves ChoiceBoxIndex at 0 and GridBubble false.
        /// </summary>
        internal static Bubble CreateTransform(BubbleData bubble, double elementBubbleWidth,
            double elementBubbleHeight, string name, double[] transformVector, int choiceBoxIndex = -1)
        {
            double x = bubble.BubbleWidth ?? elementBubbleWidth;
            double y = bubble.BubbleHeight ?? elementBubbleHeight;

            Point[] points = new[]
            {
                new Point(bubble.Left, bubble.Top),
                new Point(bubble.Left, bubble.Top + y),
                new Point(bubble.Left + x, bubble.Top + y),
                new Point(bubble.Left + x, bubble.Top)
            };
            
            var transformBubblePoints = HomographyMath.TransformPoints(points, transformVector);
            var boundingBox = new BoundingBox(transformBubblePoints[0], transformBubblePoints[1],
                transformBubblePoints[2], transformBubblePoints[3]);

            string uniqueName = PdfFormFiller.DescribeCell(bubble);
            var newBubble = new Bubble(uniqueName, boundingBox, name, bubble.Value);
            if (choiceBoxIndex >= 0)
            {
                newBubble.ChoiceBoxIndex = choiceBoxIndex;
                newBubble.GridBubble = true;
            }

            return newBubble;
        }

        internal void ApplyImageData(PooledByteMatrix binarizedImage)
        {
            // The scan stops at the last pixel of the image, so a box reaching past the right or
            // bottom edge is clipped. Rows run from the top-left Y through yTo and, in each row,
            // columns from the top-left X through xTo, both inclusive; zero bytes count as black.
            int xTo = (int) Math.Min(BoundingBox.TopRight.X, binarizedImage.Width - 1);
            int yTo = (int) Math.Min(BoundingBox.BottomLeft.Y, binarizedImage.Height - 1);
            for (int x = (int)BoundingBox.TopLeft.Y; x <= yTo; x++)
            {
                var pixels = binarizedImage.GetRowSpan(x);
                for (int y = (int)BoundingBox.TopLeft.X; y <= xTo; y++)
                {
                    if (pixels[y] == 0)
                    {
                        BlackPixelsCount++;
                    }
                }
            }

            Area = (xTo - (int)BoundingBox.TopLeft.X + 1) * (yTo - (int)BoundingBox.TopLeft.Y + 1);
            
        }

        internal void ApplyThreshold(int threshold)
        {
            // Threshold is a percentage compared in integers: with Area 400 and threshold 30 the
            // bubble is filled only when more than 120 pixels are black.
            if (BlackPixelsCount * 100 > Area * threshold)
            {
                IsFilled = true;
            }
            else
            {
                IsFilled = false;
            }
        }

        internal void ScaleBoundingBox(double scaleFactor)
        {
            BoundingBox = HomographyMath.ScaleBoundingBox(BoundingBox, scaleFactor);
        }
    }
}
