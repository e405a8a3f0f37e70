namespace GalnoRas.Signature.Options
{
    /// <summary>
    /// Base class for defining Appearance of Signature
    /// </summary>
    public abstract class SignatureAppearance
    {
        #region Fields

        /// <summary>
        /// Back reference to the options that own this appearance. It is null until SetOwner
        /// assigns it.
        /// </summary>
        private SignOptions mSignOptions;

        #endregion

        #region Constructors

        /// <summary>
        /// Create instance of SignatureAppearance
        /// </summary>
        protected SignatureAppearance()
        {
            // A new appearance starts with no owner.
            SetOwner(null);
        }

        #endregion

        #region Properties
        /// <summary>
        /// Get SignOptions
        /// </summary>
        internal SignOptions GetOwner()
        {
            return mSignOptions;
        }
        /// <summary>
        /// Set SignOptions
        /// </summary>
        internal void SetOwner(SignOptions value)
        {
            mSignOptions = value;
        }
        #endregion
    }
}
