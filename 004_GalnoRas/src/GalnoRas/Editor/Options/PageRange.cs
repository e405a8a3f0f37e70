using System;
using System.Collections.Generic;
using System.Linq;

namespace GalnoRas.Editor.Options
{
    /// <summary>
    /// Defines a range of pages to get from the source paginated file (image-like formats may have just a single page, so there
    /// are some limitations. Like, single-page formats do not support ranges that take pages till the very end.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public struct PageRange : IEquatable<PageRange>
    {
        /// <summary>
        /// Stored 0-based, and StartNumber adds 1 back, so page number 1 is index 0.
        /// </summary>
        private readonly ushort startIndex;
        /// <summary>
        /// Zero means take every page to the end, not an empty range. No factory can build a range
        /// of zero pages.
        /// </summary>
        private readonly ushort takenCount;

        /// <summary>
        /// Private, so every public range comes from a factory that has already checked its
        /// arguments.
        /// </summary>
        private PageRange(ushort startIndex, ushort takenCount)
        {
            this.startIndex = startIndex;
            this.takenCount = takenCount;
        }

        /// <summary>
        /// Gets the number (1-based!) of the first taken page in this range.
        /// </summary>
        public ushort StartNumber => (ushort)(startIndex + 1);

        /// <summary>
        /// Gets the number (1-based!) that follows the last taken page in the range, that is the range itself consists of all pages
        /// from <see cref="StartNumber"/> to this value, exclusively. If number of pages to take is zero (means "till the very end"),
        /// <see langword="default"/> is returned (as the 0 item is a special mark in this case).
        /// </summary>
        public ushort EndNumber => takenCount == 0 ? default : (ushort)(startIndex + 1 + takenCount);

        /// <summary>
        /// Gets the count of pages this range takes. This value has no special cases for zero.
        /// </summary>
        public ushort Count => takenCount;

        /// <summary>
        /// True for the default struct value, which is also AllPages: start at the first page and
        /// take all pages.
        /// </summary>
        public bool IsDefault => startIndex == 0 && takenCount == 0;

        /// <summary>
        /// Compares only the stored fields, so FromStartPageTillEnd(1) equals AllPages and
        /// FromStartPageWithCount(n, 0) equals FromStartPageTillEnd(n).
        /// </summary>
        public bool Equals(PageRange other) => startIndex.Equals(other.startIndex) && takenCount.Equals(other.takenCount);

        public static PageRange FromBeginningWithCount(ushort pageCount)
        {
            if (pageCount < 1)
                throw new ArgumentOutOfRangeException("pageCount", pageCount, "Number of pages must be strictly bigger than zero, but actually is 0");
            return new PageRange(0, pageCount);
        }

        public static PageRange FromStartPageTillEnd(ushort startPageNumber)
        {
            if (startPageNumber < 1)
                throw new ArgumentOutOfRangeException("startPageNumber", startPageNumber, "Page numbers are 1-based, so the start page number must be strictly bigger than zero");
            return new PageRange((ushort)(startPageNumber - 1), 0);
        }

        /// <summary>
        /// A pageCount of 0 is accepted and yields a range that runs to the end.
        /// </summary>
        public static PageRange FromStartPageWithCount(ushort startPageNumber, ushort pageCount)
        {
            if (startPageNumber < 1)
                throw new ArgumentOutOfRangeException("startPageNumber", startPageNumber, "Page numbers are 1-based, so the start page number must be strictly bigger than zero");
            return new PageRange((ushort)(startPageNumber - 1), pageCount);
        }

        /// <summary>
        /// The end is exclusive. For example, (3, 7) stores index 2 and count 4, meaning pages 3 to
        /// 6, and EndNumber gives back 7.
        /// </summary>
        public static PageRange FromStartPageTillEndPage(ushort startPageNumber, ushort endPageNumber)
        {
            if (startPageNumber < 1)
                throw new ArgumentOutOfRangeException("startPageNumber", startPageNumber, "Page numbers are 1-based, so the start page number must be strictly bigger than zero");
            if (endPageNumber < 1)
                throw new ArgumentOutOfRangeException("endPageNumber", endPageNumber, "Page numbers are 1-based, so the end page number must be strictly bigger than zero");
            if (endPageNumber <= startPageNumber)
                throw new ArgumentOutOfRangeException("endPageNumber", endPageNumber, $"Exclusive end page number '{endPageNumber}' cannot be lesser or equal to the inclusive start page number '{startPageNumber}'");
            return new PageRange((ushort)(startPageNumber - 1), (ushort)(endPageNumber - startPageNumber));
        }

        /// <summary>
        /// The key is the 0-based start. The value is the count, with the till-end marker 0 widened
        /// to int.MaxValue so consumers can treat it as unbounded.
        /// </summary>
        internal KeyValuePair<int, int> GetBounds() => new KeyValuePair<int, int>(startIndex, takenCount == 0 ? int.MaxValue : takenCount);

        /// <summary>
        /// Gets the predefined range which takes all pages from the source.
        /// </summary>
        public static readonly PageRange AllPages;
    }
}
