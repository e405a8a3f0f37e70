namespace GalnoRas.Parser.Templates
{
    /// <summary>
    /// Represents template options.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public sealed class TemplateOptions
    {
        /// <summary>
        /// Rectangle tolerance
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private double rectangleTolerance;
        /// <summary>
        /// Initializes a new instance of the <see cref="TemplateOptions"/> class.
        /// </summary>
        /// <param name="rectangleTolerance">The rectangle tolerance.</param>
        public TemplateOptions(double rectangleTolerance)
        {
            // The tolerance is stored as given, with no range check. Zero, negative values and NaN
            // are all accepted.
            this.SetRectangleTolerance(rectangleTolerance);
        }

        /// <summary>
        /// Gets the rectangle tolerance.
        /// </summary>
        /// <value>The rectangle tolerance.</value>
        public double RectangleTolerance { get { return this.rectangleTolerance; } }

        /// <summary>
        /// Sets the rectangle tolerance.
        /// </summary>
        /// <param name="rectangleTolerance">The rectangle tolerance.</param>
        private void SetRectangleTolerance(double rectangleTolerance)
        {
            this.rectangleTolerance = rectangleTolerance;
        }
    }
}
