namespace Aspose.PSD.Extensions
{
    using System;

    /// <summary>
    /// Class for extension methods for <see cref="Point"/> and <see cref="PointF"/> classes 
    /// </summary>
    public static class PointExtensions
    {
        /// <summary>
        /// Creates array of <see cref="PointF" /> equal to the source array of <see cref="Point"/>
        /// </summary>
        /// <param name="points">The points source array</param>
        /// <returns>Array of <see cref="PointF" />.</returns>
        public static PointF[] ToPointsArray(Point[] points)
        {
            PointF[] result = 
                null;

            // A null array yields null and an empty array yields an empty array.
            if(points != null)
            {
                result = new PointF[points.Length];

                for(int pointIndex = 0; pointIndex < points.Length; pointIndex++)
                    result[pointIndex] = (PointF)points[pointIndex];
            }
        
            return result;
        }

        /// <summary>
        /// Converts each point to its GDI+ equivalent, keeping order and length; null in gives null
        /// out.
        /// </summary>
        public static System.Drawing.PointF[] ToGdiPoints(this PointF[] points)
        {
            System.Drawing.PointF[] result = 
                null;

            if(points != null)
            {
                result = new System.Drawing.PointF[points.Length];

                for(int pointIndex = 0; pointIndex < points.Length; pointIndex++)
                    result[pointIndex] = points[pointIndex].ToGdiPoint();
            }

            return result;
        }

        /// <summary>
        /// Converts the garmenix <see cref="PointF"/> to system <see cref="System.Drawing.PointF"/>
        /// </summary>
        /// <param name="point">The point.</param>
        /// <returns>System.Drawing.PointF.</returns>
        public static System.Drawing.PointF ToGdiPoint(this PointF point)
        {
            // The coordinates are copied unchanged, with no rounding or scaling.
            return new System.Drawing.PointF(point.X, point.Y);
        }
    }
}
