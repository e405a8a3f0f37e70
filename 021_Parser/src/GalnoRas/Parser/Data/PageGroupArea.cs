namespace GalnoRas.Parser.Data
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Represents a group area of a page.
    /// </summary>
    public sealed class PageGroupArea : PageArea
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PageGroupArea"/> class
        /// with the specified areas and page.
        /// </summary>
        /// <param name="areas">The area list.</param>
        /// <param name="page">The area page.</param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="areas"/> is null.
        /// </exception>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="page"/> is null.
        /// </exception>
        public PageGroupArea(IEnumerable<PageArea> areas, Page page)
            : base(page, null)
        {
            // The base receives a null rectangle; the bounding rectangle is computed below once
            // the areas are known.
            if (areas == null)
            {
                throw new ArgumentNullException("areas");
            }

            if (page == null)
            {
                throw new ArgumentNullException("page");
            }

            // Copying into a new list detaches the group from the caller's collection, so later
            // changes to the source do not affect it.
            var list = new List<PageArea>(areas);
            // Areas are kept in position order, so enumeration follows reading position rather
            // than input order.
            list.Sort(DocumentUtilities.PositionComparer<PageArea>.Instance);

            this.Areas = list;
            // The rectangle is derived from the sorted areas; an empty list reaches this call
            // without an earlier check.
            this.Rectangle = DocumentUtilities.GetBoundingRectangle(this.Areas);
        }

        /// <summary>
        /// Gets the area list.
        /// </summary>
        public IEnumerable<PageArea> Areas { get; private set; }
    }
}
