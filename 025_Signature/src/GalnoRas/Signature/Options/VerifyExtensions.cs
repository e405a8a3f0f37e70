namespace GalnoRas.Signature.Options
{
    /// <summary>
    /// This class specifies extended settings for Verify methods.
    /// </summary>
    public abstract class VerifyExtensions
    {
        private VerifyOptions _options;

        /// <summary>
        /// Initializes a new instance of the <see cref="VerifyExtensions"/> class.
        /// </summary>
        protected VerifyExtensions()
        {
            // The owner stays null until the extensions are assigned to a VerifyOptions through
            // its Extensions setter.
            this.SetOwner(null);
        }

        #region internal void
        internal VerifyOptions GetOwner()
        {
            return _options;
        }

        /// <summary>
        /// Only the setter on VerifyOptions.Extensions assigns an owner. An instance moved to
        /// another options object points at the last one.
        /// </summary>
        internal void SetOwner(VerifyOptions value)
        {
            _options = value;
        }
        #endregion
    }
}
