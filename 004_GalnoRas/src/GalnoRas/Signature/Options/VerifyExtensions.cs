using GalnoRas.Signature.Exceptions;


namespace GalnoRas.Signature.Options
{
    /// <summary>
    /// Provides methods to intialize 'VerifyExtensions'.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public abstract class VerifyExtensions
    {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private VerifyOptions options;
        /// <summary>
        /// Initializes a new instance of the <see cref="VerifyExtensions" /> class.
        /// </summary>
        protected VerifyExtensions()
        {
            // Starts with no owner. The VerifyOptions.Extensions setter links it back to the
            // options it is assigned to.
            SetOptions((VerifyOptions)null);
        }

        internal VerifyOptions GetOptions()
        {
            return options;
        }

        internal void SetOptions(VerifyOptions value)
        {
            options = value;
        }
    }
}
