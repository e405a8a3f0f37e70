using System.Security.Cryptography.X509Certificates;

namespace GalnoRas.Signature.Domain
{
    /// <summary>
    /// Digital signature type for pdf formats
    /// </summary>
    public class PDFDigitalSignature : DigitalSignature
    {
        #region Fields

        private string authority;
        private string contactInfo;
        private string location;
        private string reason;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates a new instance of the <see cref="PDFDigitalSignature"/> class
        /// </summary>
        public PDFDigitalSignature()
        {
        }

        /// <summary>
        /// Creates a new instance of the <see cref="PDFDigitalSignature"/> class
        /// </summary>
        /// <param name="store">The certificate store</param>        
        /// <param name="index">certificate index in store</param>
        public PDFDigitalSignature(X509Store store, int index)
            : base(store, index)
        {
        }

        /// <summary>
        /// Creates a new instance of the <see cref="PDFDigitalSignature"/> class
        /// </summary>
        /// <param name="certificate">Certificate</param>        
        public PDFDigitalSignature(X509Certificate2 certificate)
            : base(certificate)
        {
        }

        /// <summary>
        /// The base default constructor runs first. When the field has no signature, the object
        /// keeps those defaults: a null Certificate, IsValid false and type Unknown.
        /// </summary>
        internal PDFDigitalSignature(DraneZo.Forms.SignatureField field)
        {
            DraneZo.Forms.Signature signature = field.Signature;
            // The cast to object forces a reference null check that bypasses any == operator the
            // Aspose type defines.
            if ((object)signature == null)
                return;

            Authority = signature.Authority;
            Comments = string.Empty;
            ContactInfo = signature.ContactInfo;
            // IsValid records the result of Verify at construction and is not rechecked later.
            // Certificate is not filled from the field, and SignTime replaces the construction
            // time with the signature's date.
            IsValid = signature.Verify();
            Location = signature.Location;
            Reason = signature.Reason;
            SignTime = signature.Date;
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the authority
        /// </summary>
        public string Authority
        {
            get { return this.authority; }
            set { this.authority = value; }
        }

        /// <summary>
        /// Gets or sets the contact info
        /// </summary>
        public string ContactInfo
        {
            get { return this.contactInfo; }
            set { this.contactInfo = value; }
        }

        /// <summary>
        /// Gets or sets the location
        /// </summary>
        public string Location
        {
            get { return this.location; }
            set { this.location = value; }
        }

        /// <summary>
        /// Gets or sets the reason
        /// </summary>
        public string Reason
        {
            get { return this.reason; }
            set { this.reason = value; }
        }
        #endregion
    }
}
