/*
 * Aligns a scanned page with its template using reference corner marks. The constructor keeps the
 * template boxes of the top-left reference elements; AssignNearestMatches pairs each of them with
 * a detected mark candidate, and ComputeTransformVector turns those pairs into a homography from
 * template centers to measured mark centers. AssignNearestMatches must run before
 * ComputeTransformVector, which reads the pairings it stores. CreateElement then uses such a
 * vector to place barcode regions on the page.
 */
using System;
using System.Collections.Generic;
using Aspose.OMR.Exceptions;
using Aspose.OMR.Generation.Elements;
using Aspose.OMR.Model;
using Aspose.OMR.Model.Elementary;
using Aspose.OMR.OMRFile;

namespace Aspose.OMR
{
    internal sealed class TemplateMatcher
    {
        internal int MatchCount;
        private List<BoundingBox> _templatePageCoordinates;
        /// <summary>
        /// Index into the candidate list for each template reference box, in the same order as
        /// _templatePageCoordinates; set by AssignNearestMatches.
        /// </summary>
        private int[] _referenceNearestCoordinates;

        internal TemplateMatcher(List<ReferenceOmrElement> corners)
        {
            PrepareReferencePoints(corners);
        }

        /// <summary>
        /// For each template box, compares its top-left corner with each candidate's top-left
        /// corner after scaling the candidate's X by deviationPercentage and Y by fieldPercentage,
        /// and keeps the index of the candidate at the smallest rounded Euclidean distance. Ties
        /// keep the earlier candidate, since only a strictly smaller distance replaces the current
        /// one.
        /// </summary>
        internal void AssignNearestMatches(List<MarkCandidate> templateImageCorners,
            double deviationPercentage, double fieldPercentage)
        {
            int i;
            int sizeX;
            int minDistance;
            const int distanceRange = int.MaxValue;
            int[] pairings;
            BoundingBox templateBoundingBox;
            Point p1;
           
            minDistance = distanceRange;
            // Entries not set below stay 0, so a reference with no candidate under the current
            // minimum pairs with candidate 0.
            pairings = new int[templateImageCorners.Count];
            for (i = 0; i < _templatePageCoordinates.Count; i++)
            {
                templateBoundingBox = _templatePageCoordinates[i];
                p1 = templateBoundingBox.TopLeft;

                double templateX = p1.X;
                templateBoundingBox = _templatePageCoordinates[i];
                p1 = templateBoundingBox.TopLeft;
                double templateY = p1.Y;

                for (sizeX = 0; sizeX < templateImageCorners.Count; sizeX++)
                {
                    var currentX = templateX;
                    templateBoundingBox = templateImageCorners[sizeX].GetBounds();
                    p1 = templateBoundingBox.TopLeft;
                    var diff = Math.Abs(currentX - p1.X * deviationPercentage);

                    var currentY = templateY;
                    templateBoundingBox = templateImageCorners[sizeX].GetBounds();
                    p1 = templateBoundingBox.TopLeft;
                    var diffY = Math.Abs(currentY - p1.Y * fieldPercentage);

                    var actDistance = Convert.ToInt32(Math.Sqrt(diff * diff + diffY * diffY));
                    if (actDistance < minDistance)
                    {
                        minDistance = actDistance;
                        pairings[i] = sizeX;
                    }
                }
                // Every search after the first starts from 10000 rather than int.MaxValue, so only
                // candidates closer than that can be chosen there.
                minDistance = 10000;
            }
            _referenceNearestCoordinates = pairings;
        }

        private double CalculateDistance(Point point1, Point point2)
        {
            double diffX = Math.Abs(point1.X - point2.X);
            double diffY = Math.Abs(point1.Y - point2.Y);
            return Math.Sqrt(diffX * diffX + diffY * diffY);
        }

        /// <summary>
        /// Builds matching point pairs, one per template box: the template point is the box center,
        /// and the image point is the dark-pixel centroid of the paired candidate. For a box at
        /// (100, 200) sized 40 by 40 the template point is (120, 220). The pairs go to
        /// HomographyMath.ComputeHomography, mapping template coordinates to image coordinates.
        /// </summary>
        internal double[] ComputeTransformVector(List<MarkCandidate> templatePageCorners, PooledByteMatrix binarizedImage)
        {
            int i;
            Point templatePagePoint;
            Point[] templatePagePoints = new Point[templatePageCorners.Count];
            Point[] templatePoints = new Point[templatePageCorners.Count];
            double[] transform;
            for (i = 0; i < _templatePageCoordinates.Count; i++)
            {
                BoundingBox templateBoundingBox = _templatePageCoordinates[i];
                templatePagePoint = templateBoundingBox.TopRight;
                double rightX = templatePagePoint.X;
                templatePagePoint = templateBoundingBox.TopLeft;
                double cornerWidth = rightX - templatePagePoint.X;
                templatePagePoint = templateBoundingBox.BottomLeft;
                double bottomY = templatePagePoint.Y;
                templatePagePoint = templateBoundingBox.TopLeft;
                double cornerHeight = bottomY - templatePagePoint.Y;
                templatePagePoints[i] = new Point(templatePagePoint.X + cornerWidth / 2,
                    templatePagePoint.Y + cornerHeight / 2);

                MarkCandidate templateImageBoundingBox = templatePageCorners[_referenceNearestCoordinates[i]];
                templatePoints[i] = CornerCenter(templateImageBoundingBox, binarizedImage);
            }

            transform = HomographyMath.ComputeHomography(templatePagePoints, templatePoints);
            return transform;
        }

        /// <summary>
        /// Finds the center of a mark in two passes over its bounds, with right and bottom edges
        /// exclusive: the first takes the integer mean pixel value, the second averages the
        /// coordinates of pixels at or below that mean, the darker ones. With only 0 and 255 in
        /// equal numbers the mean is 127 and only the 0 pixels count.
        /// </summary>
        private Point CornerCenter(MarkCandidate templateImageCorner, PooledByteMatrix binarizedImage)
        {
            BoundingBox boundingBox = templateImageCorner.GetBounds();
            Point boxInitial = boundingBox.TopLeft;
            int x, y;
            int rowFrom = (int) boxInitial.X;
            boundingBox = templateImageCorner.GetBounds();
            boxInitial = boundingBox.TopLeft;
            int colFrom = (int) boxInitial.Y;
            int count = 0;
            int width, i;
            width = 0;
            boundingBox = templateImageCorner.GetBounds();
            boxInitial = boundingBox.TopLeft;
            for (i = (int) boxInitial.Y;
                i < boundingBox.BottomLeft.Y;
                i++)
            {
                var bytes = binarizedImage.GetRowSpan(i);
                boundingBox = templateImageCorner.GetBounds();
                boxInitial = boundingBox.TopLeft;
                for (x = (int) boxInitial.X; x < boundingBox.TopRight.X; x++)
                {
                    count += bytes[x];
                    width++;
                }
            }

            var mean = (int) count / width;
            int averageX = 0;
            int averageY = 0;
            width = 0;
            var grayPoints = new List<Point>();
            boundingBox = templateImageCorner.GetBounds();
            boxInitial = boundingBox.TopLeft;
            for (y = (int) boxInitial.Y; y < boundingBox.BottomLeft.Y; y++)
            {
                var line = binarizedImage.GetRowSpan(y);
                boundingBox = templateImageCorner.GetBounds();
                boxInitial = boundingBox.TopLeft;
                for (x = (int) boxInitial.X; x < boundingBox.TopRight.X; x++)
                {
                    if (line[x] <= mean)
                    {
                        // Offsets are summed relative to the box's top-left and added back after
                        // dividing, so the result is the integer centroid in image coordinates.
                        averageX += x - rowFrom;
                        averageY += y - colFrom;
                        width++;
                        grayPoints.Add(new Point(x, y));
                    }
                }
            }

            int avX = averageX / width + rowFrom;
            int avY = averageY / width + colFrom;
            return new Point(avX, avY);
        }

        /// <summary>
        /// Maps the model rectangle's corners, in BoundingBox order, through the transform; a null
        /// matrix keeps the template coordinates unchanged.
        /// </summary>
        internal BarcodeElement CreateElement(BarcodeElementModel rectangle, double[] transformMatrix)
        {
            Point[] points =
                new Point[]
                {
                    new Point(rectangle.Left, rectangle.Top), new Point(rectangle.Left, rectangle.Top + rectangle.Height),
                    new Point(rectangle.Left + rectangle.Width, rectangle.Top + rectangle.Height),
                    new Point(rectangle.Left + rectangle.Width, rectangle.Top)
                };
            
            Point[] transformedPoints =
                transformMatrix == null ? points : HomographyMath.TransformPoints(points, transformMatrix);

            BoundingBox boundingBox = new BoundingBox(transformedPoints[0], transformedPoints[1], transformedPoints[2], transformedPoints[3]);

            var newFrame = new BarcodeElement(PdfFormFiller.DescribeElement((OmrElement)rectangle), rectangle.Name,
                rectangle.BarcodeType, rectangle.QrVersion, boundingBox);
            return newFrame;
        }

        /// <summary>
        /// Accepts exactly five reference elements; four gets a dedicated message and any other
        /// count the localized one. Only elements whose ReferenceType is TopLeft become template
        /// boxes, so the number of stored boxes, and of point pairs later used for the homography,
        /// equals the count of those.
        /// </summary>
        private void PrepareReferencePoints(List<ReferenceOmrElement> cornerPointsList)
        {
            if (cornerPointsList.Count == 4)
            {
                throw new InvalidConfigurationException($"There is invalid count of Corner points in the configuration file. Swich WantedCorners property to {4} or reimport template with {5} points.");
            }

            if (cornerPointsList.Count != 5)
            {
                throw new InvalidConfigurationException(
                    string.Format(Localization.InvalidPointsCount, 5, cornerPointsList.Count));
            }

            _templatePageCoordinates = new List<BoundingBox>(4);
            for (int i = 0; i < cornerPointsList.Count; i++)
            {
                ReferenceOmrElement actCorner = cornerPointsList[i];

                if (actCorner.ReferenceType == CornerPosition.TopLeft)
                {
                    BoundingBox boundingBox = new BoundingBox(
                        new Point(actCorner.Left, actCorner.Top),
                        new Point(actCorner.Left, actCorner.Top + actCorner.Height),
                        new Point(actCorner.Left + actCorner.Width, actCorner.Top + actCorner.Height),
                        new Point(actCorner.Left + actCorner.Width, actCorner.Top));

                    _templatePageCoordinates.Add(boundingBox);
                }
            }
        }
    }
}
