/*
 * Describes one page by its zero-based index and its size, both fixed at construction through
 * private setters. The area classes in this namespace each keep a Page to record where they sit.
 */
namespace GalnoRas.Parser.Data
{
    using System;
    using System.Diagnostics;
    using System.Runtime.InteropServices;


    [ComVisible(false)]
    public sealed class Page
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int pageIndex;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Size pageSize;

        public Page(int index, Size size)
        {
            // Index 0 is the first valid value and any negative index throws; a null size throws
            // ArgumentNullException.
            if (index < 0)
            {
                throw new ArgumentOutOfRangeException("index");
            }

            if (size == null)
            {
                throw new ArgumentNullException("size");
            }

            Index = index;
            Size = size;
        }

        public int Index
        {
            get
            {
                return pageIndex;
            }
            private set
            {
                pageIndex = value;
            }
        }

        public Size Size
        {
            get
            {
                return pageSize;
            }
            private set
            {
                pageSize = value;
            }
        }
    }
}
