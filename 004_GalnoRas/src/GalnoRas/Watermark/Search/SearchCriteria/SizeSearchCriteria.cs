using System.Runtime.InteropServices;

namespace GalnoRas.Watermark.Search.SearchCriteria
{
    /// <summary>
    /// Criteria that selects all watermarks the dimension of which is in the specified range.
    /// </summary>
    [ComVisible(false)]
    public class SizeSearchCriteria : SearchCriteria
    {
        private double _min;
        private double _max;
        private Common.Dimension _dimension;

        /// <summary>
        /// Initializes a new instance of the <see cref="SizeSearchCriteria" /> class.
        /// </summary>
        /// <param name="dimension">Dimension.</param>
        /// <param name="min">The minimum.</param>
        /// <param name="max">The maximum.</param>
        public SizeSearchCriteria(Common.Dimension dimension, double min, double max)
        {
            // Min may be zero, but max must be positive and not below min. When min equals max,
            // only that exact size matches.
            ArgumentGuard2.RequireGreaterThanOrEqual(nameof(min), min, 0);
            ArgumentGuard2.RequireGreaterThan(nameof(max), max, 0);
            ArgumentGuard2.RequireNotLessThan(nameof(max), max, nameof(min), min);
            this.SetMinimum(min);
            this.SetMaximum(max);
            this.SetDimension(dimension);
        }

        /// <summary>
        /// Gets the minimum.
        /// </summary>
        /// <value>
        /// The minimum.
        /// </value>
        public double Minimum => _min;

        private void SetMinimum(double value)
        {
            _min = value;
        }

        /// <summary>
        /// Gets the maximum.
        /// </summary>
        /// <value>
        /// The maximum.
        /// </value>
        public double Maximum => _max;

        private void SetMaximum(double value)
        {
            _max = value;
        }

        /// <summary>
        /// Gets the dimension.
        /// </summary>
        /// <value>
        /// The dimension.
        /// </value>
        public Common.Dimension Dimension => _dimension;

        private void SetDimension(Common.Dimension value)
        {
            _dimension = value;
        }

        internal override bool Matches(PossibleWatermark possibleWatermark)
        {
            // Any dimension other than Height compares the width. Both bounds are inclusive: with
            // a range of 100 to 200, a width of 200 matches and 200.5 does not.
            if (Dimension == Common.Dimension.Height)
            {
                return possibleWatermark.Height >= Minimum && possibleWatermark.Height <= Maximum;
            }
            else
            {
                return possibleWatermark.Width >= Minimum && possibleWatermark.Width <= Maximum;
            }
        }

        internal override void Accept(ISearchCriteriaVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
