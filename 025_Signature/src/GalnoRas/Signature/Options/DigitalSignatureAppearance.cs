namespace GalnoRas.Signature.Options
{
    /// <summary>
    /// The class is used for providing the access to digital signature graphical appearance which could optionally be added to digital signature along with Type,
    /// Signer and Email.
    /// </summary>
    public sealed class DigitalSignatureAppearance : SignatureAppearance
    {
        #region Field declaration

        private string signer;
        private string title;

        private string email;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="DigitalSignatureAppearance" /> class.
        /// Default implementation
        /// </summary>
        public DigitalSignatureAppearance()
        {
            // Signer, title and email start as empty strings, not null.
            Signer = string.Empty;
            Title = string.Empty;
            Email = string.Empty;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DigitalSignatureAppearance" /> class.
        /// </summary>
        /// <param name="signer">The name of signer.</param>
        /// <param name="title">The title of signer.</param>
        /// <param name="email">The email of signer.</param>
        public DigitalSignatureAppearance(string signer, string title, string email):
            this()
        {
            // this() runs first, so these replace the empty defaults. Null arguments are stored as
            // null.
            Signer = signer;
            Title = title;
            Email = email;
        }

        #endregion
        #region Properties

        /// <summary>
        /// Gets or sets the name of signer.
        /// </summary>
        /// <value>
        /// The name of signer.
        /// </value>
        public string Signer
        {
            get { return signer; }
            set
            {
                signer = value;
            }
        }

        /// <summary>
        /// Gets or sets the title of signer.
        /// </summary>
        /// <value>
        /// The title of signer.
        /// </value>
        public string Title
        {
            get { return title; }
            set
            {
                title = value;
            }
        }

        /// <summary>
        /// Gets or sets the email of signer.
        /// </summary>
        /// <value>
        /// The email of signer.
        /// </value>
        public string Email
        {
            get { return email; }
            set
            {
                email = value;
            }
        }

        #endregion
    }
}
