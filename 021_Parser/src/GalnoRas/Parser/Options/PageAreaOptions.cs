using GalnoRas.Parser.Data;

namespace GalnoRas.Parser.Options
{
    using Rectangle = GalnoRas.Parser.Data.Rectangle;

    /// <summary>
    /// Represents options used in parsing process  that could be parsed based on bounding rectangle.
    /// </summary>
    public class PageAreaOptions
    {
        private Rectangle rectangle;
        private double rectangleTolerance;

        /// <summary>
        /// Construct area options
        /// </summary>
        /// <param name="rectangle">Area of the parsing operation</param>
        /// <param name="rectangleTolerance">Tolerance of the parsing operation</param>
        public PageAreaOptions(Rectangle rectangle, double rectangleTolerance)
        {
            // Null rectangle is accepted; the table and OCR-derived subclasses rely on passing
            // null through.
            Rectangle = rectangle;
            RectangleTolerance = rectangleTolerance;
        }

        internal virtual PlacedBounds CreateArea(int pageIndex)
        {
            // The page index is ignored here; subclasses override to build richer areas from the
            // same rectangle and tolerance.
            return new PlacedBounds(Rectangle, RectangleTolerance);
        }

        /// <summary>
        /// Gets the rectangle 
        /// </summary>
        public Rectangle Rectangle
        {
            get => rectangle;
            set => rectangle = value;
        }

        /// <summary>
        /// Gets the tolerance in points the committed text delta 
        /// </summary>
        public double RectangleTolerance
        {
            get => rectangleTolerance;
            set => rectangleTolerance = value;
        }
    }

    /// <summary>
    /// Returs page info details
    /// </summary>
    public sealed class PageInfo
    {
        private int width;
        private int height;
        private int pageNumber;

        /// <summary>
        /// Only created inside the library; all values are fixed after construction through private
        /// setters.
        /// </summary>
        internal PageInfo(int pageNumber, int width, int height)
        {
            // Stores the number as given, with no range check against the document's page count.
            PageNumber = pageNumber;
            Width = width;
            Height = height;
        }

        /// <summary>
        /// Gets the page width in pixels
        /// </summary>
        public int Width
        {
            get => width;
            private set => width = value;
        }

        /// <summary>
        /// Gets the page height in pixels
        /// </summary>
        public int Height
        {
            get => height;
            private set => height = value;
        }

        /// <summary>
        /// Gets page number used to retrieve page information.
        /// </summary>
        public int PageNumber
        {
            get => pageNumber;
            private set => pageNumber = value;
        }
    }
}
