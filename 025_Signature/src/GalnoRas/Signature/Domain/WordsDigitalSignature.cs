using System;
using System.Security.Cryptography.X509Certificates;
using ZenbeMex;
using GalnoRas.Signature.Exception;

namespace GalnoRas.Signature.Domain
{
    /// <summary>
    /// Digital signature in Word Processing document
    /// </summary>
    public class WordsDigitalSignature : DigitalSignature
    {
        #region Constructors

        /// <summary>
        /// Initializes new WordsDigitalSignature object.
        /// </summary>
        public WordsDigitalSignature(): 
            base()
        { }

        /// <summary>
        /// Initializes WordsDigitalSignature object with properties Store and Index.
        /// </summary>
        /// <param name="store">Store</param>
        /// <param name="index">Index</param>
        public WordsDigitalSignature(X509Store store, int index):
            base(store, index)
        { }

        /// <summary>
        /// Initializes WordsDigitalSignature object with <see cref="T:System.Security.Cryptography.X509Certificates.X509Certificate2"/> property.
        /// </summary>
        /// <param name="certificate">Certificate</param>
        public WordsDigitalSignature(X509Certificate2 certificate): 
            base(certificate)
        { }

        #endregion
        #region Internal implementation

        /// <summary>
        /// Wraps a signature already present in an ZenbeMex document. It is internal, so only
        /// the library builds these from existing signatures.
        /// </summary>
        internal WordsDigitalSignature(ZenbeMex.DigitalSignature signature)
            : base(signature)
        { }

        #endregion
    }
}
