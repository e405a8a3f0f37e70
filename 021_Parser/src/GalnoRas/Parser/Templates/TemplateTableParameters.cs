using System;
using System.Collections.Generic;
using System.Linq;
using GalnoRas.Parser.Data;

namespace GalnoRas.Parser.Templates
{
    using Rectangle = GalnoRas.Parser.Data.Rectangle;

    /// <summary>
    /// Parameters of the table recognition.
    /// </summary>
    public sealed class TemplateTableParameters
    {
        /// <summary>
        /// A null rectangle means the location is unknown, and scaling keeps it null.
        /// </summary>
        Rectangle rectangle;
        bool? hasMergedCells;
        int? minRowCount;
        int? minColumnCount;
        int? minVerticalSpace;
        /// <summary>
        /// Null means the separators are unknown. When set, the list is sorted and holds at least
        /// two values.
        /// </summary>
        IList<double> verticalSeparators;

        /// <summary>
        /// Initializes a new instance of the <see cref="TemplateTableParameters"/> class.
        /// </summary>
        /// <param name="rectangle">
        /// Table rectangle or <b>null</b> if the location is unknown.
        /// If a rectangle is specified and table merged cells wasn't disabled
        /// then rectangle is expanded if required when the table recognized.
        /// In case of unknown location, the rectangle will not be expanded.
        /// </param>
        /// <param name="verticalSeparators">
        /// X-coordinates of the vertical separators or <b>null</b> if they are unknown.
        /// If a rectangle is specified and table merged cells wasn't disabled
        /// then x-coordinates is expanded if required when the table recognized.
        /// In case of unknown location, x-coordinates will not be expanded.
        /// </param>
        /// <param name="hasMergedCells">
        /// <b>true</b> if some cells in the table merged,
        /// or <b>false</b> if there are no merged cells in the table.
        /// <b>null</b> if it's unknown.
        /// </param>
        /// <param name="minRowCount">
        /// The minimal number of the table rows or <b>null</b> to use default value.
        /// If merged cells taken into account then the number of rows is equal or greater.
        /// </param>
        /// <param name="minColumnCount">
        /// The minimal number of the table columns or <b>null</b> to use default value.
        /// If merged cells taken into account then the number of columns is equal or greater.
        /// </param>
        /// <param name="minVerticalSpace">
        /// The minimal vertical distance between the tables in points
        /// or <b>null</b> to use deafult value.
        /// </param>
        public TemplateTableParameters(
            Rectangle rectangle,
            IEnumerable<double> verticalSeparators,
            bool? hasMergedCells,
            int? minRowCount,
            int? minColumnCount,
            int? minVerticalSpace)
        {
            Rectangle_set(rectangle);
            // The separators are copied so that later changes by the caller cannot affect this
            // object. Null is kept as null.
            VerticalSeparators_set((verticalSeparators == null) ? null : new List<double>(verticalSeparators));
            HasMergedCells_set(hasMergedCells);
            MinRowCount_set(minRowCount);
            MinColumnCount_set(minColumnCount);
            MinVerticalSpace_set(minVerticalSpace);

            // Sorting comes before the count check, but the order makes no difference to the
            // count.
            if (VerticalSeparators != null)
                ((List<double>)VerticalSeparators).Sort();

            // Null is allowed, but a list with fewer than two separators is rejected, because one
            // line cannot bound a column.
            if (VerticalSeparators != null && VerticalSeparators.Count < 2)
                throw new ArgumentException("vertical separator count must be equal or greater than two");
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
        /// Gets value indicating if some cells of the table are merged.
        /// </summary>
        public bool? HasMergedCells
        {
            get { return hasMergedCells; }
        }

        void HasMergedCells_set(bool? value)
        {
            hasMergedCells = value;
        }

        /// <summary>
        /// Gets the minimal number of the table rows.
        /// </summary>
        public int? MinRowCount
        {
            get { return minRowCount; }
        }

        void MinRowCount_set(int? value)
        {
            minRowCount = value;
        }

        /// <summary>
        /// Gets the minimal number of the table columns.
        /// </summary>
        public int? MinColumnCount
        {
            get { return minColumnCount; }
        }

        void MinColumnCount_set(int? value)
        {
            minColumnCount = value;
        }

        /// <summary>
        /// Gets the minimal vertical distance between tables.
        /// </summary>
        public int? MinVerticalSpace
        {
            get { return minVerticalSpace; }
        }

        void MinVerticalSpace_set(int? value)
        {
            minVerticalSpace = value;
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
        /// Returns scaled parameters.
        /// </summary>
        /// <param name="factor">Scale factor</param>
        /// <returns>Scaled parameters</returns>
        internal TemplateTableParameters ScaleParameters(double factor)
        {
            Rectangle rect = null;
            if (Rectangle != null)
            {
                // Position and size are both scaled about the page origin, so the rectangle keeps
                // its shape.
                Point point = new Point(Rectangle.Position.X * factor, Rectangle.Position.Y * factor);
                Size size = new Size(Rectangle.Size.Width * factor, Rectangle.Size.Height * factor);
                rect = new Rectangle(point, size);
            }

            List<double> doubles;
            if (VerticalSeparators == null)
            {
                doubles = null;
            }
            else
            {
                // Each separator is multiplied by the factor. For example, 100,200 with factor 0.5
                // gives 50,100.
                doubles = new List<double>();
                for (int i = 0; i < VerticalSeparators.Count; i++)
                {
                    doubles.Add(VerticalSeparators[i] * factor);
                }
            }

            // The space is rounded to the nearest integer, with ties going to even. For example,
            // 10 with factor 1.25 gives 12.5, which rounds to 12.
            var minSpace = (MinVerticalSpace == null ? (int?)null : (int)Math.Round(MinVerticalSpace.Value * factor));

            // Row count, column count and the merged-cells hint are counts and flags, so they are
            // carried over unscaled.
            return new TemplateTableParameters(rect, doubles, HasMergedCells, MinRowCount, MinColumnCount, minSpace);
        }
    }
}
