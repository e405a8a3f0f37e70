using System;
using System.Collections.Generic;

namespace GalnoRas.Annotation.Models
{
    /// <summary>
    /// A point on an annotation's page.
    /// </summary>
    [Serializable]
    public struct Point
    {
        public Point(float x, float y)
        {
            X = x;
            Y = y;
        }

        public float X { get; set; }

        public float Y { get; set; }

        /// <summary>
        /// True when both lists are null, or both hold equal points in the same order.
        /// </summary>
        internal static bool PointListsEqual(List<Point> first, List<Point> second)
        {
            if (first == null || second == null)
            {
                return first == second;
            }
            if (first.Count != second.Count)
            {
                return false;
            }
            for (int i = 0; i < first.Count; i++)
            {
                if (!first[i].Equals(second[i]))
                {
                    return false;
                }
            }
            return true;
        }
    }
}
