using System.Runtime.InteropServices;

namespace GalnoRas.Watermark.Common
{
    /// <summary>
    /// Contains page infomation such as its height, width and page number.
    /// </summary>
    [ComVisible(false)]
    public sealed class PageInfo
    {
        private double height;
        private double width;
        private int pageNumber;

        /// <summary>
        /// Argument order is page number, then width, then height, unlike the field order. The
        /// setters are private and the constructor internal, so a PageInfo never changes once the
        /// library creates it.
        /// </summary>
        internal PageInfo(int pageNumber, double width, double height)
        {
            PageNumber = pageNumber;
            Width = width;
            Height = height;
        }

        /// <summary>
        /// Gets the height of this page.
        /// </summary>
        public double Height
        {
            get { return height; }
            private set { height = value; }
        }

        /// <summary>
        /// Gets the width of this page.
        /// </summary>
        public double Width
        {
            get { return width; }
            private set { width = value; }
        }

        /// <summary>
        /// Gets the page number.
        /// </summary>
        public int PageNumber
        {
            get { return pageNumber; }
            private set { pageNumber = value; }
        }
    }
}
