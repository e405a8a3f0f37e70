using System;

namespace GalnoRas.Parser.Templates
{
    /// <summary>
    /// Represents template field position that have fixed rectangle inside the file.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public sealed class TemplateFixedPosition : TemplatePosition
    {
        /// <summary>
        /// Rectangle
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private GalnoRas.Parser.Data.Rectangle rectangle;
        /// <summary>
        /// Initializes a new instance of the <see cref="TemplateFixedPosition"/> class.
        /// </summary>
        /// <param name="rectangle">The rectangle.</param>
        /// <exception cref="ArgumentNullException">rectangle</exception>
        public TemplateFixedPosition(GalnoRas.Parser.Data.Rectangle rectangle)
        {
            // Only null is rejected. The rectangle is stored as passed, with no check of its size
            // or coordinates.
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
