using System.Collections.Generic;

#region DigitalSignature
#if REALENVIRONMENT

using System.Security.Cryptography.X509Certificates;
using System.IO;
using DraneZo.Forms;
using DraneZo;
#endif
#endregion

namespace GalnoRas.Signature.Options
{
    /// <summary>
    /// Base object for options.
    /// </summary>
    public abstract class VerifyDigitalOptions : VerifyOptions
    {
        private string _password;
        private CertificateProvider _signatureCertificate;

        /// <summary>
        /// Initializes a new instance of the <see cref="VerifyDigitalOptions" /> class.
        /// </summary>
        protected VerifyDigitalOptions()
            : base(GalnoRas.Signature.Domain.VerificationType.Digital)
        {
            SetSignatureCertificate(new CertificateProvider());
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="VerifyDigitalOptions"/> class
        /// </summary>
        /// <param name="certificateGuid">The guid of an X509Certificate2.</param>
        protected VerifyDigitalOptions(string certificateGuid)
            : this()
        {
            this.CertificateGuid = certificateGuid;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="VerifyDigitalOptions"/> class
        /// </summary>
        /// <param name="certificateStream">The stream containing an X509Certificate2.</param>
        protected VerifyDigitalOptions(Stream certificateStream)
            : this()
        {
            CertificateStream = certificateStream;
        }

        /// <summary>
        /// Gets the certificate for a digital signature.
        /// </summary>
        /// <value>
        /// The certificate for a digital signature.
        /// </value>
        public X509Certificate2 Certificate
        {
            get 
            {
                return this.GetSignatureCertificate().LoadCertificate(this.GetSignatureConfig(), this.Password, false);
            }
        }

        /// <summary>
        /// Gets or sets the password for the certificate.
        /// </summary>
        /// <remarks>
        /// The default is <c>null</c>.
        /// </remarks>
        /// <value>
        /// The password for the certificate.
        /// </value>
        public string Password
        {
            get { return _password; }
            set { _password = value; }
        }

        /// <summary>
        /// Gets or sets the guid of the certificate.
        /// </summary>
        /// <value>
        /// The guid.
        /// </value>
        public string CertificateGuid
        {
            get
            {
                return GetSignatureCertificate().GetFilePath();
            }
            set 
            {
                GetSignatureCertificate().SetFilePath(value);
            }
        }

        /// <summary>
        /// Gets or sets the stream of the certificate.
        /// </summary>
        /// <value>
        /// The stream.
        /// </value>
        public Stream CertificateStream
        {
            get 
            {
                return GetSignatureCertificate().GetInputStream();
            }
            set 
            {
                GetSignatureCertificate().SetInputStream(value);
            }
        }

        internal override void ResetState()
        {
            base.ResetState();
            if (GetSignatureCertificate() != null) 
            {
                GetSignatureCertificate().ReleaseStream();
            }
        }

        internal override List<int> GetPageNumbers(int documentPagesCount)
        {
            List<int> pageNumbersList = new List<int>();
            for (int i = 1; i <= documentPagesCount; i++)
            {
                pageNumbersList.Add(i);
            }
            return pageNumbersList;
        }

        private CertificateProvider GetSignatureCertificate()
        {
            return _signatureCertificate;
        }

        private void SetSignatureCertificate(CertificateProvider value)
        {
            _signatureCertificate = value;
        }
    }
}
