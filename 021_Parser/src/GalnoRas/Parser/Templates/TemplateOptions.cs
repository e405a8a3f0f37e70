using GalnoRas.Parser.Data;

namespace GalnoRas.Parser.Templates
{
    /// <summary>
    /// Represents template options.
    /// </summary>
    public sealed class TemplateOptions
    {
        private double rectangleTolerance;

        /// <summary>
        /// Initializes a new instance of the <see cref="TemplateOptions"/> class.
        /// </summary>
        /// <param name="rectangleTolerance">The rectangle tolerance.</param>
        public TemplateOptions(double rectangleTolerance)
        {
            // The value is stored unchecked, so zero or negative tolerances are allowed here.
            SetRectangleTolerance(rectangleTolerance);
        }

        /// <summary>
        /// Gets the rectangle tolerance value.
        /// If a text is selected on the page with a difference between the rectangle
        /// sizes that is less than the value, it will not be used as match for the
        /// text during the extraction. If selected a table cell, it will not be
        /// selected as match for the template item if the offset is greater than this value.
        /// </summary>
        public double RectangleTolerance => rectangleTolerance;

        private void SetRectangleTolerance(double value)
        {
            rectangleTolerance = value;
        }
    }
}
