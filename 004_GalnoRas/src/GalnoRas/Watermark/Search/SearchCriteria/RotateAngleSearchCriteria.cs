using System.Runtime.InteropServices;

namespace GalnoRas.Watermark.Search.SearchCriteria
{
    /// <summary>
    /// Criteria that selects all watermarks having rotate angle in the specified range.
    /// </summary>
    [ComVisible(false)]
    public class RotateAngleSearchCriteria : SearchCriteria
    {
        private double _minAngle;
        private double _maxAngle;

        /// <summary>
        /// Initializes a new instance of the <see cref="RotateAngleSearchCriteria" /> class.
        /// </summary>
        /// <param name="minAngle">The minimal angle, from 0 to 360.</param>
        /// <param name="maxAngle">The maximal angle, from 0 to 360.</param>
        public RotateAngleSearchCriteria(double minAngle, double maxAngle)
        {
            // Both bounds must lie within 0 to 360, and max must not be below min. A range
            // therefore cannot wrap past zero, so 350 to 10 is rejected.
            ArgumentGuard2.RequireInRange(nameof(minAngle), minAngle, 0, 360);
            ArgumentGuard2.RequireInRange(nameof(maxAngle), maxAngle, 0, 360);
            ArgumentGuard2.RequireNotLessThan(nameof(maxAngle), maxAngle, nameof(minAngle), minAngle);
            this.SetMinimumAngle(minAngle);
            this.SetMaximumAngle(maxAngle);
        }

        /// <summary>
        /// Gets the minimum angle.
        /// </summary>
        /// <value>
        /// The minimum angle.
        /// </value>
        public double MinimumAngle => _minAngle;

        private void SetMinimumAngle(double value)
        {
            _minAngle = value;
        }

        /// <summary>
        /// Gets the maximum angle.
        /// </summary>
        /// <value>
        /// The maximum angle.
        /// </value>
        public double MaximumAngle => _maxAngle;

        private void SetMaximumAngle(double value)
        {
            _maxAngle = value;
        }

        internal override bool Matches(PossibleWatermark possibleWatermark)
        {
            // The candidate angle is normalized before the inclusive check. With a range of 30 to
            // 60, both 30 and 60 match.
            double angle = MathHelpers2.NormalizeAngle(possibleWatermark.RotateAngle);
            return angle >= MinimumAngle && angle <= MaximumAngle;
        }

        internal override void Accept(ISearchCriteriaVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
