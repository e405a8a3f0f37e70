/*
 * Abstract serializable base, built on ObjectWithBounds, that requires derived shapes to supply a
 * center point, a ShapeSegment array and a HasSegments flag.
 */
using System;
using Aspose.Drawing;

namespace Aspose.PSD
{
    /// <summary>
    /// Shape class.
    /// </summary>
    [Serializable]
    public abstract class Shape : ObjectWithBounds
    {
        protected Shape()
        {
        }

        public abstract PointF Center { get; }

        public abstract ShapeSegment[] Segments { get; }

        public abstract bool HasSegments { get; }


    }
}
