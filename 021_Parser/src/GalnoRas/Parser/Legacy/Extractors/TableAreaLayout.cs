/*
 * Holds a table grid as two lists of separator coordinates: vertical lines as x values and
 * horizontal lines as y values, which callers fill through the returned lists. The first and last
 * entries of each list are read as the table's edges, both for the bounding rectangle and for
 * relocating the grid.
 */
using System;
using System.Collections.Generic;

namespace GalnoRas.Parser.Legacy.Extractors
{
    /// <summary>
    /// Represents table layout.
    /// </summary>
    [Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
    public sealed class TableAreaLayout
    {
        private IList<double> verticalSeparators;
        private IList<double> horizontalSeparators;

        /// <summary>
        /// Initializes a new instance of the <see cref="TableAreaLayout"/> class.
        /// </summary>
        public TableAreaLayout()
        {
            // Both lists start empty and are never replaced, so the getters never return null and
            // items that callers add stay in the layout.
            SetVerticalSeparators(new List<double>());
            SetHorizontalSeparators(new List<double>());
        }

        /// <summary>
        /// Gets vertical separator lines.
        /// </summary>
        public IList<double> VerticalSeparators
        {
            get
            {
                return verticalSeparators;
            }
        }

        private void SetVerticalSeparators(IList<double> verticalSeparators)
        {
            this.verticalSeparators = verticalSeparators;
        }

        /// <summary>
        /// Gets horizontal separator lines.
        /// </summary>
        public IList<double> HorizontalSeparators
        {
            get
            {
                return horizontalSeparators;
            }
        }

        private void SetHorizontalSeparators(IList<double> horizontalSeparators)
        {
            this.horizontalSeparators = horizontalSeparators;
        }

        /// <summary>
        /// Gets layout rectangle.
        /// </summary>
        /// <returns>Rectangle.</returns>
        public Rectangle GetTableRectangle()
        {
            bool noVerticalSeparators = VerticalSeparators.Count == 0;
            bool noHorizontalSeparators = HorizontalSeparators.Count == 0;
            double left = noVerticalSeparators ? 0 : VerticalSeparators[0];
            double top = noHorizontalSeparators ? 0 : HorizontalSeparators[0];
            double right = noVerticalSeparators ? 0 : VerticalSeparators[VerticalSeparators.Count - 1];
            double bottom = noHorizontalSeparators ? 0 : HorizontalSeparators[HorizontalSeparators.Count - 1];
            return new Rectangle(left, top, right - left, bottom - top);
        }

        /// <summary>
        /// Shifts table layout to specified position.
        /// </summary>
        /// <param name="x">X coordinate.</param>
        /// <param name="y">Y coordinate.</param>
        /// <returns>Sifted table area layout.</returns>
        public TableAreaLayout MoveTo(double x, double y)
        {
            double dx = x - (VerticalSeparators.Count == 0 ? x : VerticalSeparators[0]);
            double dy = y - (HorizontalSeparators.Count == 0 ? y : HorizontalSeparators[0]);
            TableAreaLayout layout = new TableAreaLayout();
            foreach (double lineY in HorizontalSeparators)
            {
                layout.HorizontalSeparators.Add(lineY + dy);
            }
            foreach (double lineX in VerticalSeparators)
            {
                layout.VerticalSeparators.Add(lineX + dx);
            }
            return layout;
        }
    }
}
