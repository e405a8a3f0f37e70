using System.Runtime.InteropServices;

namespace GalnoRas.Watermark.Watermarks
{
    /// <summary>
    /// Represents the margins of paragraph or table cell.
    /// </summary>
    [ComVisible(false)]
    public class Margins
    {
        private double leftMargin;
        private double rightMargin;
        private double topMargin;
        private double bottomMargin;
        private MarginType marginTypeValue;

        /// <summary>
        /// Initializes a new instance of the <see cref="Margins" /> class.
        /// </summary>
        public Margins()
        {
            MarginType = MarginType.Absolute;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Margins" /> class.
        /// </summary>
        /// <param name="marginType">The type of the margin measure.</param>
        /// <param name="left">The left margin.</param>
        /// <param name="right">The right margin.</param>
        /// <param name="top">The top margin.</param>
        /// <param name="bottom">The bottom margin.</param>
        public Margins(MarginType marginType, double left, double right, double top, double bottom)
        {
            // The type must be set first. Changing it zeroes all four margins, and validation
            // depends on it, so sides assigned earlier would be cleared or checked against the
            // wrong type.
            MarginType = marginType;
            // Validating here reports the constructor's parameter name. If only the property
            // setter ran, the error would name "value".
            ValidateMargin(left, "left");
            Left = left;
            ValidateMargin(right, "right");
            Right = right;
            ValidateMargin(top, "top");
            Top = top;
            ValidateMargin(bottom, "bottom");
            Bottom = bottom;
        }

        /// <summary>
        /// Gets the type of the margin values measurement.
        /// </summary>
        /// <value>The parent type of the margin measure.</value>
        public MarginType MarginType
        {
            get => marginTypeValue;
            set
            {
                // Any change of type resets every margin to zero, so set the type before the
                // sides. Assigning the current type again keeps the existing values.
                if (value != marginTypeValue)
                {
                    topMargin = 0.0;
                    rightMargin = 0.0;
                    bottomMargin = 0.0;
                    leftMargin = 0.0;
                }

                marginTypeValue = value;
            }
        }

        /// <summary>
        /// Gets the left margin.
        /// </summary>
        /// <value>The left margin.</value>
        public double Left
        {
            get => leftMargin;
            set
            {
                ValidateMargin(value);
                leftMargin = value;
            }
        }

        /// <summary>
        /// Gets the right margin.
        /// </summary>
        /// <value>The right margin.</value>
        public double Right
        {
            get => rightMargin;
            set
            {
                ValidateMargin(value);
                rightMargin = value;
            }
        }

        /// <summary>
        /// Gets the top margin.
        /// </summary>
        /// <value>The top margin.</value>
        public double Top
        {
            get => topMargin;
            set
            {
                ValidateMargin(value);
                topMargin = value;
            }
        }

        /// <summary>
        /// Gets the bottom margin.
        /// </summary>
        /// <value>The bottom margin.</value>
        public double Bottom
        {
            get => bottomMargin;
            set
            {
                ValidateMargin(value);
                bottomMargin = value;
            }
        }

        private void ValidateMargin(double value)
        {
            ValidateMargin(value, "value");
        }

        private void ValidateMargin(double value, string name)
        {
            // Only the two relative types limit a value to the range 0 to 1. Absolute margins are
            // not checked, so negative or very large values are accepted.
            if (MarginType == MarginType.RelativeToParentDimensions ||
                MarginType == MarginType.RelativeToParentMinDimension)
            {
                ArgumentGuard2.RequireInRange(name, value, 0.0, 1.0);
            }
        }
    }
}
