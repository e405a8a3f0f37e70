/*
 * Carries a page's width, height and page number as plain settable values, with no checks on zero,
 * negative or mismatched numbers.
 */
namespace GalnoRas.Signature.Domain
{
    using System.Diagnostics;
    using System.Runtime.InteropServices;

    [ComVisible(false)]
    public class PageInfo
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int width;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int height;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int pageNumber;

        public int Width
        {
            get { return this.width; }
            set { this.width = value; }
        }

        public int Height
        {
            get { return this.height; }
            set { this.height = value;  }
        }

        public int PageNumber 
        {
            get { return this.pageNumber; }

            set { this.pageNumber = value; }
        }
    }
}
