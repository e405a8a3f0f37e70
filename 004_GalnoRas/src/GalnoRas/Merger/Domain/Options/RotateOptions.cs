using GalnoRas.Merger.Domain.Common;

namespace GalnoRas.Merger.Domain.Options
{
    /// <summary>
    /// Represents options to control page rotating
    /// </summary>
    /// <seealso cref="PageOptions" />
    [System.Runtime.InteropServices.ComVisible(false)]
    public class RotateOptions : PageOptions, IRotateOptions
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RotateOptions"/> class.
        /// </summary>
        /// <param name="rotateMode">The rotate mode.</param>
        public RotateOptions(RotateMode rotateMode)
        {
            // Without page arguments the base class default decides which pages are rotated. This
            // constructor only records the rotation mode.
            Initialize(rotateMode);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RotateOptions"/> class.
        /// </summary>
        /// <param name="rotateMode">The rotate mode.</param>
        /// <param name="pageNumbers">The page numbers.</param>
        public RotateOptions(RotateMode rotateMode, int[] pageNumbers)
            :base(pageNumbers)
        {
            Initialize(rotateMode);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RotateOptions"/> class.
        /// </summary>
        /// <param name="rotateMode">The rotate mode.</param>
        /// <param name="startNumber">The start number.</param>
        /// <param name="endNumber">The end number.</param>
        public RotateOptions(RotateMode rotateMode, int startNumber, int endNumber)
            :base(startNumber, endNumber)
        {
            Initialize(rotateMode);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RotateOptions"/> class.
        /// </summary>
        /// <param name="rotateMode">The rotate mode.</param>
        /// <param name="startNumber">The start number.</param>
        /// <param name="endNumber">The end number.</param>
        /// <param name="mode">The mode.</param>
        public RotateOptions(RotateMode rotateMode, int startNumber, int endNumber, RangeMode mode)
            :base(startNumber, endNumber, mode)
        {
            Initialize(rotateMode);
        }

        /// <summary>
        /// Gets the mode.
        /// </summary>
        /// <value>
        /// The mode.
        /// </value>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private RotateMode mode;
        /// <summary>
        /// Read-only: the mode is fixed at construction and there is no way to change it
        /// afterwards.
        /// </summary>
        public RotateMode Mode
        {
            get
            {
                return this.mode;
            }
        }

        /// <summary>
        /// The only writer of mode. Each constructor calls it exactly once, after the base class
        /// has stored the page selection.
        /// </summary>
        private void Initialize(RotateMode value)
        {
            this.mode = value;
        }
    }
}
