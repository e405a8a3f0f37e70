using System.IO;

using GalnoRas.Signature.Domain.Extensions;
#region DigitalSigner
#if REALENVIRONMENT

using DraneZo.Forms;

#endif
#endregion

namespace GalnoRas.Signature.Options
{
    /// <summary>
    /// Options for signing the file with a digital signature
    /// </summary>
    public class SlidesSignDigitalOptions : SignDigitalOptions
    {
        private string _reason;
        private string _contact;
        private string _location;

        /// <summary>
        /// Initializes a new instance of the <see cref="SlidesSignDigitalOptions" /> class.
        /// </summary>
        public SlidesSignDigitalOptions()
        {
            Init();
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="SlidesSignDigitalOptions"/> class
        /// </summary>
        /// <param name="certificateGuid">The guid of an X509Certificate2.</param>
        public SlidesSignDigitalOptions(string certificateGuid)
            : base(certificateGuid)
        {
            Init();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SlidesSignDigitalOptions"/> class
        /// </summary>
        /// <param name="certificateStream">The stream containing an X509Certificate2.</param>
        public SlidesSignDigitalOptions(Stream certificateStream)
            : base(certificateStream)
        {
            Init();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SlidesSignDigitalOptions" /> class.
        /// </summary>
        /// <param name="certificateGuid">The guid of the certificate.</param>
        /// <param name="appearenceImageGuid">The guid of the appearence image.</param>
        public SlidesSignDigitalOptions(string certificateGuid, string appearenceImageGuid)
            : base(certificateGuid)
        {
            ImageGuid = appearenceImageGuid;
            Init();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SlidesSignDigitalOptions" /> class.
        /// </summary>
        /// <param name="certificateGuid">The guid of the certificate.</param>
        /// <param name="appearenceImageStream">The stream of the appearence image.</param>
        public SlidesSignDigitalOptions(string certificateGuid, Stream appearenceImageStream)
            : base(certificateGuid)
        {
            ImageStream = appearenceImageStream;
            Init();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SlidesSignDigitalOptions" /> class.
        /// </summary>
        /// <param name="certificateStream">The stream of the certificate.</param>
        /// <param name="appearenceImageGuid">The guid of the appearence image.</param>
        public SlidesSignDigitalOptions(Stream certificateStream, string appearenceImageGuid)
            : base(certificateStream)
        {
            ImageGuid = appearenceImageGuid;
            Init();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SlidesSignDigitalOptions" /> class.
        /// </summary>
        /// <param name="certificateStream">The stream of the certificate.</param>
        /// <param name="appearenceImageStream">The stream of the appearence image.</param>
        public SlidesSignDigitalOptions(Stream certificateStream, Stream appearenceImageStream)
            : base(certificateStream)
        {
            ImageStream = appearenceImageStream;
            Init();
        }

        /// <summary>
        /// A string specifying the reason for signing the document.
        /// </summary>
        /// <remarks>
        /// The default is <c>null</c>.
        /// </remarks>
        /// <value>
        /// The reason for signing the document.
        /// </value>
        public string Reason
        {
            get { return _reason; }
            set { _reason = value; }
        }

        /// <summary>
        /// A string specifying the contact information for the signer.
        /// </summary>
        /// <remarks>
        /// The default is <c>null</c>.
        /// </remarks>
        /// <value>
        /// The contact information for the signer.
        /// </value>
        public string Contact
        {
            get { return _contact; }
            set { _contact = value; }
        }

        /// <summary>
        /// The physical location of the signing.
        /// </summary>
        /// <remarks>
        /// The default is <c>null</c>.
        /// </remarks>
        /// <value>
        /// The physical location of the signing.
        /// </value>
        public string Location
        {
            get { return _location; }
            set { _location = value; }
        }

        #region private voids
        private void Init()
        {
            DocumentPageNumber = 1; //by default
            Margin = new Domain.Padding();
        }

        internal override SignImageOptions CreateImageOptions()
        {
            return new SlidesSignImageOptions();
        }
        #endregion
    }
}
