/*
 * Describes a table grid as two sorted lists of separator coordinates and derives the table's
 * bounding rectangle from them. The constructor copies both inputs, sorts them, requires at least
 * two values in each and then computes the rectangle once. MoveTo shifts every separator by the
 * same offset and returns a new layout through that same constructor, leaving the current instance
 * unchanged.
 */
using System;
using System.Collections.Generic;

namespace GalnoRas.Parser.Templates
{
    /// <summary>
    /// Represents table layout.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public sealed class TemplateTableLayout
    {
        /// <summary>
        /// Rectangle
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private GalnoRas.Parser.Data.Rectangle rectangle;
        
        /// <summary>
        /// Vertical separators
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private IList<double> verticalSeparators;
        
        /// <summary>
        /// Horizontal separators
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private IList<double> horizontalSeparators;
        /// <summary>
        /// Initializes a new instance of the <see cref="TemplateTableLayout" /> class.
        /// </summary>
        /// <param name="verticalSeparators">Table vertical separators.</param>
        /// <param name="horizontalSeparators">Table horizontal separators.</param>
        /// <exception cref="ArgumentNullException">
        /// verticalSeparators
        /// or
        /// horizontalSeparators
        /// </exception>
        /// <exception cref="System.ArgumentException">
        /// verticalSeparators
        /// or
        /// horizontalSeparators
        /// </exception>
        public TemplateTableLayout(IEnumerable<double> verticalSeparators, IEnumerable<double> horizontalSeparators)
        {
            if (verticalSeparators == null) { throw new ArgumentNullException("verticalSeparators"); }
            if (horizontalSeparators == null) { throw new ArgumentNullException("horizontalSeparators"); }

            // Copying into a new List detaches the layout from the caller's sequence, and the cast
            // on the next line depends on the stored list being a List<double>. Sorting ascending
            // makes index 0 the smallest value, which MoveTo relies on.
            this.SetVerticalSeparators(new List<double>(verticalSeparators));
            (this.VerticalSeparators as List<double>).Sort();
            this.SetHorizontalSeparators(new List<double>(horizontalSeparators));
            (this.HorizontalSeparators as List<double>).Sort();

            // Counts are checked after copying, so duplicates count separately: {5, 5} passes with
            // two entries. Fewer than two separators cannot bound a row or column.
            if (this.VerticalSeparators.Count < 2) { throw new ArgumentException("verticalSeparators"); }
            if (this.HorizontalSeparators.Count < 2) { throw new ArgumentException("horizontalSeparators"); }

            // Computed only here, so the rectangle reflects the separators as they were at
            // construction.
            this.SetRectangle(this.CalculateRectangle());
        }

        /// <summary>
        /// Gets the rectangle.
        /// </summary>
        /// <value>The rectangle.</value>
        public GalnoRas.Parser.Data.Rectangle Rectangle
        {
            get { return this.rectangle; }
        }

        /// <summary>
        /// Sets the rectangle.
        /// </summary>
        /// <param name="rectangle">Rectangle.</param>
        private void SetRectangle(GalnoRas.Parser.Data.Rectangle rectangle)
        {
            this.rectangle = rectangle;
        }

        /// <summary>
        /// Gets vertical separators.
        /// </summary>
        /// <value>The vertical separators.</value>
        public IList<double> VerticalSeparators
        {
            get { return this.verticalSeparators; }
        }

        /// <summary>
        /// Sets the vertical separators.
        /// </summary>
        /// <param name="verticalSeparators">Vertical separators.</param>
        private void SetVerticalSeparators(IList<double> verticalSeparators)
        {
            this.verticalSeparators = verticalSeparators;
        }

        /// <summary>
        /// Gets horizontal separators.
        /// </summary>
        /// <value>The horizontal separators.</value>
        public IList<double> HorizontalSeparators
        {
            get { return this.horizontalSeparators; }
        }

        /// <summary>
        /// Sets the horizontal separators.
        /// </summary>
        /// <param name="horizontalSeparators">Horizontal separators.</param>
        private void SetHorizontalSeparators(IList<double> horizontalSeparators)
        {
            this.horizontalSeparators = horizontalSeparators;
        }

        /// <summary>
        /// Moves template layout to new point.
        /// </summary>
        /// <param name="point">The top-left table point.</param>
        /// <returns>Template table layout.</returns>
        public TemplateTableLayout MoveTo(GalnoRas.Parser.Data.Point point)
        {
            // Because the lists are sorted, index 0 is the minimum, so the smallest vertical and
            // horizontal separators land exactly on point. Example: vertical {10, 40, 70} and
            // point.X = 100 give dx = 90 and {100, 130, 160}.
            double dx = point.X - this.VerticalSeparators[0];
            // MoveTo pairs vertical separators with X and horizontal separators with Y.
            double dy = point.Y - this.HorizontalSeparators[0];

            double[] tempVerticalSeparators = new double[this.VerticalSeparators.Count];
            for (int i = 0; i < tempVerticalSeparators.Length; i++)
            {
                tempVerticalSeparators[i] = this.VerticalSeparators[i] + dx;
            }

            double[] tempHorizontalSeparators = new double[this.HorizontalSeparators.Count];
            for (int i = 0; i < tempHorizontalSeparators.Length; i++)
            {
                tempHorizontalSeparators[i] = this.HorizontalSeparators[i] + dy;
            }
            // The constructor runs again, re-sorting and re-validating; each array keeps the
            // original count, so the two-separator checks still pass.
            return new TemplateTableLayout(tempVerticalSeparators, tempHorizontalSeparators);
        }

        /// <summary>
        /// Only the minima are null-checked because CalculateRectangle sets each minimum and
        /// maximum together on the first element, so a null minimum means that list was empty. The
        /// constructor's count checks rule this out before this is reached.
        /// </summary>
        private static GalnoRas.Parser.Data.Rectangle CreateRectangle(double? verticalMinimum, double? horizontalMinimum, double? verticalMaximum, double? horizontalMaximum)
        {
            if (verticalMinimum == null) { throw new ArgumentException("verticalSeparators"); }
            if (horizontalMinimum == null) { throw new ArgumentException("horizontalSeparators"); }

            // Argument order is vertical minimum, horizontal minimum, vertical maximum, horizontal
            // maximum.
            return new GalnoRas.Parser.Data.Rectangle(
                verticalMinimum.Value,
                horizontalMinimum.Value,
                verticalMaximum.Value,
                horizontalMaximum.Value);
        }

        /// <summary>
        /// Scans both lists for their extremes instead of reading the first and last entries, so
        /// the result does not depend on the lists being sorted.
        /// </summary>
        private GalnoRas.Parser.Data.Rectangle CalculateRectangle()
        {
            double vertical = 0;
            // Null marks "no value seen yet", so the first separator always becomes both minimum
            // and maximum, even when it is negative or zero.
            double? verticalMinimum = null;
            double? horizontalMinimum = null;
            double? verticalMaximum = null;
            double? horizontalMaximum = null;

            foreach (var temp in this.VerticalSeparators)
            {
                vertical = temp;

                // Strict comparisons keep the first of equal values; for minima and maxima the
                // result is the same either way.
                if (verticalMinimum == null || verticalMinimum.Value > vertical)
                {
                    verticalMinimum = vertical;
                }

                if (verticalMaximum == null || verticalMaximum.Value < vertical)
                {
                    verticalMaximum = vertical;
                }
            }

            // Example: horizontal {5, 20, 35} yields minimum 5 and maximum 35.
            foreach (var temp in this.HorizontalSeparators)
            {
                if (horizontalMinimum == null || horizontalMinimum.Value > temp)
                {
                    horizontalMinimum = temp;
                }

                if (horizontalMaximum == null || horizontalMaximum.Value < temp)
                {
                    horizontalMaximum = temp;
                }
            }

            return TemplateTableLayout.CreateRectangle(verticalMinimum, horizontalMinimum, verticalMaximum, horizontalMaximum);
        }
    }
}
