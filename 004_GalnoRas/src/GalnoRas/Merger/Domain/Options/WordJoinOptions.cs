namespace GalnoRas.Merger.Domain.Options
{
    /// <summary>
    /// Class WordJoinOptions.
    /// Represents options to control joining word document.
    /// Implements the <see cref="PageJoinOptions" />
    /// </summary>
    /// <seealso cref="PageJoinOptions" />
    [System.Runtime.InteropServices.ComVisible(false)]
    public class WordJoinOptions : PageJoinOptions
    {
        /// <summary>
        /// Gets or sets the mode.
        /// </summary>
        /// <value>The mode.</value>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private WordJoinMode mode;
        /// <summary>
        /// Plain mutable property with no validation. If never set, it holds the enum's zero value.
        /// </summary>
        public WordJoinMode Mode
        {
            get
            {
                return this.mode;
            }
            set
            {
                this.mode = value;
            }
        }

        /// <summary>
        /// Gets or sets the compliance.
        /// </summary>
        /// <value>The compliance.</value>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private WordJoinCompliance compliance;
        /// <summary>
        /// Like Mode, it accepts any WordJoinCompliance value. If never set, it holds the enum's
        /// zero value.
        /// </summary>
        public WordJoinCompliance Compliance
        {
            get
            {
                return this.compliance;
            }
            set
            {
                this.compliance = value;
            }
        }
    }
}
