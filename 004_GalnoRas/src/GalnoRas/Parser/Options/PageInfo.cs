using GalnoRas.Parser.Data;
using System.Runtime.InteropServices;

namespace GalnoRas.Parser.Options
{
    /// <summary>
    /// Represents page information.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public sealed class PageInfo
    {
        /// <summary>
        /// Gets the page width.
        /// </summary>
        public int Width
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the page height.
        /// </summary>
        public int Height
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the page number.
        /// </summary>
        public int PageNumber
        {
            get;
            private set;
        }

       /// <summary>
       /// Only the library can create instances. The setters are private, so the values cannot
       /// change after construction.
       /// </summary>
       internal PageInfo(int pageNumber, int width, int height)
        {
            PageNumber = pageNumber;
            Width = width;
            Height = height;
        }
    }
}
