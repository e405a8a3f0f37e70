using System.IO;

namespace GalnoRas.Signature.Options
{
    /// <summary>
    /// Provides options to work with pdf documents.
    /// </summary>
    public class PDFVerifyDigitalOptions : VerifyDigitalOptions
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="PDFVerifyDigitalOptions"/> class.
        /// </summary>
        public PDFVerifyDigitalOptions()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PDFVerifyDigitalOptions"/> class.
        /// </summary>
        /// <param name="certificateGuid">Guid of certificate.</param>
        public PDFVerifyDigitalOptions(string certificateGuid)
            : base(certificateGuid)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PDFVerifyDigitalOptions"/> class.
        /// </summary>
        /// <param name="certificateStream">Stream of certificate.</param>
        public PDFVerifyDigitalOptions(Stream certificateStream)
            : base(certificateStream)
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets reason for signature.
        /// </summary>
        public string Reason { get; set; }

        /// <summary>
        /// Gets or sets contacts for signature.
        /// </summary>
        public string Contact { get; set; }

        /// <summary>
        /// Gets or sets location for signature.
        /// </summary>
        public string Location { get; set; }

        #endregion
    }
}
