using GalnoRas.Merger.Domain.Common;

namespace GalnoRas.Merger.Domain.Options
{
    /// <summary>
    /// Represents options to control page swapping.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class SwapOptions : ISwapOptions
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SwapOptions"/> class.
        /// </summary>
        /// <param name="firstPageNumber">The first page number.</param>
        /// <param name="secondPageNumber">The second page number.</param>
        public SwapOptions(int firstPageNumber, int secondPageNumber)
        {
            // Both numbers are stored as given. Nothing checks that they are positive, differ, or
            // are ordered, so swapping a page with itself is not rejected here.
            Initialize(firstPageNumber);
            InitializeSecondPageNumber(secondPageNumber);
        }

        /// <summary>
        /// Gets the first page number.
        /// </summary>
        /// <value>
        /// The first page number.
        /// </value>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int firstPageNumber;
        public int FirstPageNumber
        {
            get
            {
                return this.firstPageNumber;
            }
        }

        /// <summary>
        /// Despite the generic name this sets only the first page number. The second uses
        /// InitializeSecondPageNumber.
        /// </summary>
        private void Initialize(int value)
        {
            this.firstPageNumber = value;
        }

        /// <summary>
        /// Gets the second page number.
        /// </summary>
        /// <value>
        /// The second page number.
        /// </value>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int secondPageNumber;
        public int SecondPageNumber
        {
            get
            {
                return this.secondPageNumber;
            }
        }

        private void InitializeSecondPageNumber(int value)
        {
            this.secondPageNumber = value;
        }
    }
}
