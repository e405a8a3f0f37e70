using System;

namespace GalnoRas.Signature.Domain.Extensions
{
    /// <summary>		
    /// Base signature extension class
    /// </summary>
    public abstract class SignatureExtension : ICloneable
    {
        #region Constructors

        /// <summary>		
        /// Default constructor
        /// </summary>
        protected SignatureExtension()
        {
        }
        #endregion

        #region Methods

        /// <summary>		
        /// Create a new object that is a copy of the current instance.
        /// </summary>		
        public virtual object Clone()
        {
            // MemberwiseClone is shallow. Value fields are copied, but reference fields are shared
            // between the original and the copy, so a subtype that holds mutable references must
            // override this method.
            return this.MemberwiseClone();
        }
        #endregion
    }
}
