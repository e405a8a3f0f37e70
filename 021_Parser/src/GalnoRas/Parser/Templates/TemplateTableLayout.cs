/*
 * Holds a table grid as sorted vertical and horizontal separator coordinates and derives the
 * bounding rectangle from their extremes. The constructor copies each input, sorts it ascending,
 * requires at least two values per axis, and only then computes the rectangle. MoveTo and
 * ScaleLayout never change the instance; each builds new coordinate arrays and passes them through
 * the same constructor, so every result is sorted, validated and given its own rectangle.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GalnoRas.Parser.Data;

namespace GalnoRas.Parser.Templates
{
    /// <summary>
    /// Represents table layout.
    /// </summary>
    public sealed class TemplateTableLayout
    {
        /// <summary>
        /// Computed once at the end of the constructor from the separator lists.
        /// </summary>
        Rectangle rectangle;
        IList<double> verticalSeparators;
        IList<double> horizontalSeparators;

        /// <summary>
        /// Initializes a new instance of the <see cref="TemplateTableLayout"/> class.
        /// </summary>
        /// <param name="verticalSeparators">X-coordinates of the vertical separators.</param>
        /// <param name="horizontalSeparators">Y-coordinates of the horizontal separators.</param>
        public TemplateTableLayout(IEnumerable<double> verticalSeparators, IEnumerable<double> horizontalSeparators)
        {
            // Both null checks run before any copy, so a null input fails with
            // ArgumentNullException and not with an error from the List constructor.
            if (verticalSeparators == null)
                throw new ArgumentNullException("verticalSeparators");
            if (horizontalSeparators == null)
                throw new ArgumentNullException("horizontalSeparators");

            // The input is copied into a new List, so later changes to the caller's sequence do
            // not reach this layout. The cast succeeds because the setter stores exactly that
            // List. Sorting makes index 0 the smallest coordinate, which MoveTo relies on.
            VerticalSeparators_set(new List<double>(verticalSeparators));
            ((List<double>)VerticalSeparators).Sort();

            HorizontalSeparators_set(new List<double>(horizontalSeparators));
            ((List<double>)HorizontalSeparators).Sort();

            // The counts are checked after copying, so the input sequence is enumerated only once;
            // for example, a single vertical separator such as {50} throws ArgumentException here.
            if (VerticalSeparators.Count < 2)
                throw new ArgumentException("vertical separator count must be equal or greater than two");

            if (HorizontalSeparators.Count < 2)
                throw new ArgumentException("horizontal separator count must be equal or greater than two");

            // Runs last, so CalculateRectangle always sees at least two values on each axis.
            Rectangle_set(CalculateRectangle());
        }

        /// <summary>
        /// Gets table rectangle.
        /// </summary>
        public Rectangle Rectangle
        {
            get { return rectangle; }
        }

        void Rectangle_set(Rectangle value)
        {
            rectangle = value;
        }

        /// <summary>
        /// Gets X-coordinates of the vertical separators.
        /// </summary>
        public IList<double> VerticalSeparators
        {
            get { return verticalSeparators; }
        }

        void VerticalSeparators_set(IList<double> value)
        {
            verticalSeparators = value;
        }

        /// <summary>
        /// Gets Y-coordinates of the horizontal separators.
        /// </summary>
        public IList<double> HorizontalSeparators
        {
            get { return horizontalSeparators; }
        }

        void HorizontalSeparators_set(IList<double> value)
        {
            horizontalSeparators = value;
        }

        /// <summary>
        /// Returns a new table layout the position of which is equal to the given one.
        /// </summary>
        /// <param name="point">Table position.</param>
        public TemplateTableLayout MoveTo(Point point)
        {
            // The lists are sorted, so index 0 is the left and top edge. For vertical separators
            // {10, 40, 90} and point.X = 100, deltaX is 90 and the result is {100, 130, 190}.
            // Column widths are preserved.
            var deltaX = point.X - VerticalSeparators[0];
            var deltaY = point.Y - HorizontalSeparators[0];

            var verSeps = new double[VerticalSeparators.Count];
            for (int i = 0; i < verSeps.Length; i++)
                verSeps[i] = VerticalSeparators[i] + deltaX;

            var horSeps = new double[HorizontalSeparators.Count];
            for (int i = 0; i < horSeps.Length; i++)
                horSeps[i] = HorizontalSeparators[i] + deltaY;

            // The constructor re-sorts and recomputes the rectangle, so the new layout is fully
            // consistent and this one stays unchanged.
            return new TemplateTableLayout(verSeps, horSeps);
        }

        /// <summary>
        /// Returns scaled layout.
        /// </summary>
        /// <param name="factor">Scale factor</param>
        /// <returns>A scaled layout</returns>
        internal TemplateTableLayout ScaleLayout(double factor)
        {
            // Each coordinate is multiplied by the factor; with factor 0.5, {10, 40, 90} becomes
            // {5, 20, 45}. A negative factor reverses the order, and the constructor sorts it
            // back.
            IList<double> verSeps = new List<double>();
            for (int i = 0; i < VerticalSeparators.Count; i++)
            {
                verSeps.Add(VerticalSeparators[i] * factor);
            }

            IList<double> horSeps = new List<double>();
            for (int i = 0; i < HorizontalSeparators.Count; i++)
            {
                horSeps.Add(HorizontalSeparators[i] * factor);
            }

            return new TemplateTableLayout(verSeps, horSeps);
        }

        /// <summary>
        /// A null left or top can only come from an empty separator list. Right and bottom are set
        /// in the same loops, so they are non-null whenever left and top are.
        /// </summary>
        static Rectangle CreateRectangle(double? left, double? top, double? right, double? bottom)
        {
            if (left == null)
                throw new ArgumentException("vertical separator count must be equal or greater than two");

            if (top == null)
                throw new ArgumentException("horizontal separator count must be equal or greater than two");

            return new Rectangle(left.Value, top.Value, right.Value, bottom.Value);
        }

        /// <summary>
        /// Finds the minimum and maximum of each axis by a full scan that does not depend on the
        /// lists being sorted. For vertical {10, 40, 90} and horizontal {5, 25}, it gives left 10,
        /// right 90, top 5 and bottom 25.
        /// </summary>
        Rectangle CalculateRectangle()
        {
            double coord = 0;

            double? left = null;
            double? top = null;
            double? right = null;
            double? bottom = null;

            foreach (double x in VerticalSeparators)
            {
                coord = x;

                // A null bound takes the first value seen, and later values only widen the range.
                if (left == null || left > coord)
                    left = coord;

                if (right == null || right < coord)
                    right = coord;
            }

            foreach (double y in HorizontalSeparators)
            {
                if (top == null || top > y)
                    top = y;

                if (bottom == null || bottom < y)
                    bottom = y;
            }

            return CreateRectangle(left, top, right, bottom);
        }
    }
}
