using System;
using GalnoRas.Conversion.FileTypes;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace GalnoRas.Conversion.Options.Convert
{
    /// <summary>
    /// Claims convert options for finance formats.
    /// </summary>
    [Serializable]
    [ComVisible(false)]
    public class FinanceQuavaLioptions : QuavaLioptions<FinanceFileType>, IPagedQuavaLioptions
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FinanceQuavaLioptions"/> class.
        /// </summary>
        public FinanceQuavaLioptions()
        {
            // The defaults select Xbrl output and a single page starting at page 1.
            Format = FinanceFileType.Xbrl;
            PageNumber = 1;
            PagesCount = 1;
        }

        /// <summary>
        /// Provides checking for options on equality.
        /// </summary>
        protected override IEnumerable<object> GetEqualityComponents()
        {
            // Only these three values decide equality. A new property affects equality only if it
            // is also yielded here.
            yield return Format;
            yield return PageNumber;
            yield return PagesCount;
        }

        /// <summary>
        /// Gets or sets the page number.
        /// </summary>
        /// <value>The page number.</value>
        public int PageNumber { get; set; }

        /// <summary>
        /// Gets or sets the page count.
        /// </summary>
        /// <value>The page count.</value>
        public int PagesCount { get; set; }
    }
}
