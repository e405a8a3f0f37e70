using System.Diagnostics;
using System.Runtime.InteropServices;
using GalnoRas.Conversion.FileTypes;
using GalnoRas.Conversion.Options.Convert;

namespace GalnoRas.Conversion.Contracts
{
    /// <summary>
    /// Contains target conversion information.
    /// </summary>
    [ComVisible(false)]
    public sealed class TargetConversion
    {
        #region Constants

        /// <summary>
        /// Sentinel with an unknown format, marked secondary. It still gets convert options built
        /// from FileType.Unknown.
        /// </summary>
        internal static readonly TargetConversion Null = new TargetConversion(FileType.Unknown, false);

        #endregion

        #region Constructors

        /// <summary>
        /// The isRecommended argument is what IsPrimary later reports.
        /// </summary>
        internal TargetConversion(FileType format, bool isRecommended)
        {
            SetFormat(format);
            SetIsPrimary(isRecommended);

            // Convert options are derived from the format only at construction. No public setter
            // exists, so they stay tied to Format.
            SetQuavaLioptions(format.CreateQuavaLioptions());
        }
        #endregion

        #region Variables

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private FileType fo;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool ip;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private QuavaLioptions co;

        #endregion

        /// <summary>
        /// Gets target conversion format.
        /// </summary>
        public FileType Format => fo;

        void SetFormat(FileType value) => fo = value;

        /// <summary>
        /// Gets a value indicating whether current conversion is primary (<c>true</c>)
        /// or its secondary (<c>false</c>).
        /// </summary>
        /// <value>
        /// <c>true</c> if this conversion is the primary; otherwise, <c>false</c>.
        /// </value>
        public bool IsPrimary => ip;

        void SetIsPrimary(bool value) => ip = value;


        /// <summary>
        /// Gets the convert options.
        /// </summary>
        /// <value>
        /// The convert options.
        /// </value>
        public QuavaLioptions QuavaLioptions => co;

        void SetQuavaLioptions(QuavaLioptions value) => co = value;
    }
}
