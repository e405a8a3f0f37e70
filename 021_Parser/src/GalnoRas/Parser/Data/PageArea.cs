namespace GalnoRas.Parser.Data
{
    /// <summary>
    /// Represents an area of a page.
    /// </summary>
    public abstract class PageArea
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PageArea"/> class.
        /// </summary>
        /// <param name="page">The page which this area belongs to.</param>
        /// <param name="rectangle">The area position and size if defined.</param>
        protected PageArea(Page page, Rectangle rectangle)
        {
            // No null checks here; each derived area decides whether page and rectangle are
            // required.
            this.Page = page;
            // May be null; derived types that compute a bounding box set it later through the
            // protected setter.
            this.Rectangle = rectangle;
        }

        /// <summary>
        /// Gets the areas position and size.
        /// This may be null if not defined.
        /// </summary>
        public Rectangle Rectangle { get; protected set; }

        /// <summary>
        /// Gets the page which this area belongs to.
        /// </summary>
        public Page Page { get; private set; }
    }
}
