using System.Diagnostics;
using System.Runtime.InteropServices;
using GalnoRas.Comparison.Result;

namespace GalnoRas.Comparison.Options
{
    /// <summary>
    /// Options to configure changes apply.
    /// </summary>
    [ComVisible(false)]
    public class ApplyChangeOptions
    {
        /// <summary>
        /// Defaults to an empty array rather than null, so it can be iterated without a check
        /// unless set to null.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ChangeInfo[] _changes = System.Array.Empty<ChangeInfo>();

        /// <summary>
        /// By default the changed document's original state is not preserved.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _saveOriginalState = false;

        /// <summary>
        /// List of changes to apply.
        /// </summary>
        public ChangeInfo[] Changes
        {
            get { return this._changes; }
            // Null is accepted as is and replaces the empty default.
            set { this._changes = value; }
        }

        /// <summary>
        /// Preserve or not original state of the changed document
        /// </summary>
        public bool SaveOriginalState
        {
            get { return this._saveOriginalState; }
            set { this._saveOriginalState = value; }
        }
    }
}
