using System;

namespace GalnoRas.Parser.Templates
{
    /// <summary>
    /// Represents barcode template.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public sealed class TemplateBarcode : TemplateItem
    {
        /// <summary>
        /// Rectangle
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private GalnoRas.Parser.Data.Rectangle rectangle;

        /// <summary>
        /// Initializes a new instance of the <see cref="TemplateBarcode"/> class.
        /// </summary>
        /// <param name="rectangle">Rectangle to extract barcode data from.</param>
        /// <param name="name">Barcode template item name.</param>
        /// <param name="pageIndex">Page index.</param>
        /// <param name="useUpperCaseName">Use upper case name to keep in metadata.</param>
        /// <exception cref="System.ArgumentNullException">rectangle</exception>
        public TemplateBarcode(GalnoRas.Parser.Data.Rectangle rectangle, string name, int? pageIndex, bool useUpperCaseName)
            : base(name, pageIndex, useUpperCaseName)
        {
            // The base constructor runs first, so an empty name throws ArgumentException before
            // the rectangle is checked. The rectangle's coordinates are not checked here.
            if (rectangle == null) { throw new ArgumentNullException("rectangle"); }
            this.SetRectangle(rectangle);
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
    }
}
