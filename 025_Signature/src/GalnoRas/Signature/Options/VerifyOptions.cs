using System.Collections.Generic;
using GalnoRas.Signature;
using GalnoRas.Signature.Config;

namespace GalnoRas.Signature.Options
{
    /// <summary>
    /// Defines the document settings are used during document processing
    /// </summary>
    public abstract class VerifyOptions
    {
        private bool _valid;
        private int? _documentPageNumber;
        private PagesSetup _pagesSetup;
        private VerifyExtensions _extensions;
        private GalnoRas.Signature.Domain.VerificationType _verificationType;
        private SignatureConfig _config;

        internal VerifyOptions(GalnoRas.Signature.Domain.VerificationType verificationType)
        {
            // IsValid starts false and changes only through SetValid.
            this.SetValid(false);
            // PagesSetup starts non-null, but the setter accepts null. HasPagesSetup guards
            // against that.
            this.PagesSetup = new PagesSetup();
            this.SetVerificationType(verificationType);
        }

        /// <summary>
        /// Returns a Boolean value indicating whether a verification succeeded.
        /// Default false.
        /// </summary>
        /// <value>
        ///   <c>true</c> if valid; otherwise, <c>false</c>.
        /// </value>
        public bool IsValid
        {
            get { return _valid; }
        }

        internal void SetValid(bool value)
        {
            _valid = value;
        }

        #region Document settings
        /// <summary>
        /// Gets or sets the document page number for signing.
        /// </summary>
        /// <value>
        /// The document page number.
        /// Default value is 1 for ImageHandler and 0 for the rest of signature handlers, which means all pages.
        /// </value>
        public virtual int? DocumentPageNumber
        {
            // The field starts null. VerifyBarcodeOptions treats null as every page when nothing
            // else selects pages.
            get { return _documentPageNumber; }
            set { _documentPageNumber = value; }
        }

        /// <summary>
        /// Gets or sets the page range to verify.
        /// </summary>
        /// <value>
        /// The pages range to verify.
        /// </value>
        public PagesSetup PagesSetup
        {
            get { return _pagesSetup; }
            set { _pagesSetup = value; }
        }

        /// <summary>
        /// Gets or sets the extensions.
        /// Extensions are included to instance of the SignOptions only;
        /// membership of the Extensions in the SignOptions for other formats will be simply ignored.
        /// Extensions are not included to the result SignOptions object.
        /// </summary>
        /// <value>
        /// The extensions.
        /// </value>
        public VerifyExtensions Extensions
        {
            get { return _extensions; }
            set 
            { 
                _extensions = value;
                // Assigning null does not clear the owner held by the previous extensions object.
                if (_extensions != null)
                {
                    _extensions.SetOwner(this);
                }
            }
        }
        #endregion

        #region internal void
        internal GalnoRas.Signature.Domain.VerificationType GetVerificationType()
        {
            return _verificationType;
        }

        private void SetVerificationType(GalnoRas.Signature.Domain.VerificationType type)
        {
            _verificationType = type;
        }

        internal SignatureConfig GetSignatureConfig()
        {
            return _config;
        }

        internal void SetSignatureConfig(SignatureConfig value)
        {
            _config = value;
        }

        internal virtual void ResetState()
        {
        }

        internal virtual void Validate()
        {
        }

        /// <summary>
        /// The base returns null. Derived classes supply the page list.
        /// </summary>
        internal virtual List<int> GetPageNumbers(int documentPagesCount)
        {
            return null;
        }

        internal bool HasPagesSetup()
        {
            // True only when PagesSetup exists and chooses some pages.
            return this.PagesSetup != null && this.PagesSetup.IsSpecified();
        }
    }
    #endregion
}
