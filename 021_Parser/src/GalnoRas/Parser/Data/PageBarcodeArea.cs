namespace GalnoRas.Parser.Data
{
    using System;

    /// <summary>
    /// Represents a barcode area of a page.
    /// </summary>
    public sealed class PageBarcodeArea : PageArea
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PageBarcodeArea"/> class
        /// with the specified value, barcode type name, confidence, angle, page object and rectangle.
        /// </summary>
        /// <param name="value">The value of the barcode.</param>
        /// <param name="codeTypeName">The codeTypeName of the barcode.</param>
        /// <param name="confidence">The confidence of the barcode.</param>
        /// <param name="angle">The angle of the barcode.</param>
        /// <param name="page">The area page.</param>
        /// <param name="rectangle">The rectangle.</param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="page"/> is null.
        /// </exception>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="rectangle"/> is null.
        /// </exception>
        public PageBarcodeArea(string value, string codeTypeName, int confidence, double angle, Page page, Rectangle rectangle)
            : base(page, rectangle)
        {
            // The base constructor has already stored the arguments, so these checks run after
            // assignment but still stop construction.
            if (page == null)
            {
                throw new ArgumentNullException("page");
            }

            // A barcode area always has a position, unlike group areas whose rectangle is
            // computed.
            if (rectangle == null)
            {
                throw new ArgumentNullException("rectangle");
            }

            // Null value and type name become empty strings, so readers never need a null check on
            // these properties.
            this.Value = value ?? string.Empty;
            this.CodeTypeName = codeTypeName ?? string.Empty;
            // Confidence and angle are stored as given, with no range check.
            this.Confidence = confidence;
            this.Angle = angle;
        }

        /// <summary>
        /// Gets the value of the barcode.
        /// </summary>
        public string Value { get; private set; }

        /// <summary>
        /// Gets the type of the barcode.
        /// </summary>
        public string CodeTypeName { get; private set; }

        /// <summary>
        /// Gets the confidence of the barcode.
        /// </summary>
        public int Confidence { get; private set; }

        /// <summary>
        /// Gets the angle of the barcode.
        /// </summary>
        public double Angle { get; private set; }
    }
}
