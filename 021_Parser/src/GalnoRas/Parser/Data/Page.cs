namespace GalnoRas.Parser.Data
{
    using System;

    /// <summary>
    /// Represents page data.
    /// </summary>
    public sealed class Page
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Page"/> class with the specified page index and page size.
        /// </summary>
        /// <param name="index">The zero-based page index.</param>
        /// <param name="size">The page size.</param>
        /// <exception cref="ArgumentOutOfRangeException">
        /// <paramref name="index"/> is less than 0.
        /// </exception>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="size"/> is null.
        /// </exception>
        public Page(int index, Size size)
        {
            // Negative indexes are rejected so that Index always holds a zero-based page number.
            if (index < 0)
            {
                throw new ArgumentOutOfRangeException("index");
            }

            // Size is required, so every page carries a size; areas that refer to this page can
            // rely on it being set.
            if (size == null)
            {
                throw new ArgumentNullException("size");
            }

            // Both values are set once here and have private setters, so a page never changes
            // after construction.
            this.Index = index;
            this.Size = size;
        }

        /// <summary>
        /// Gets zero - based page index.
        /// </summary>
        public int Index { get; private set; }

        /// <summary>
        /// Gets page size.
        /// </summary>
        public Size Size { get; private set; }
    }
}
