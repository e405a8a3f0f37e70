using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;
using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Domain.Extensions;
using GalnoRas.Signature.Config;

namespace GalnoRas.Signature.Options
{
    /// <summary>
    /// Provides options for setting digital signature.
    /// </summary>
    public abstract class SignDigitalOptions : SignImageOptions
    {
        #region Private Variable
        string password;
        DigitalSignature signature;

        /// <summary>
        /// The certificate holder.
        /// </summary>
        CertificateProvider certificate;
        #endregion

        #region Constructor

        /// <summary>
        /// Create new instance of digital signature options.
        /// </summary>
        protected SignDigitalOptions()
        {
            // The holder must exist before the chained constructors set CertificateGuid or
            // CertificateStream, which write through it.
            this.SetCertificateHolder(new CertificateProvider());
            // Signature starts non-null, but the public setter accepts null, and GetCertificate
            // and CreateDigitalSignature check for that.
            this.Signature = new DigitalSignature();
        }

        /// <summary>
        /// Create new digital signature by guid of certificate.
        /// </summary>
        /// <param name="certificateGuid">Certificate guid.</param>
        protected SignDigitalOptions(string certificateGuid)
            : this()
        {
            // The parameterless constructor has already created the certificate holder this writes
            // into.
            this.CertificateGuid = certificateGuid;
        }

        /// <summary>
        /// Create new digital signature by stream of certificate.
        /// </summary>
        /// <param name="certificateStream">Certificate stream.</param>
        protected SignDigitalOptions(Stream certificateStream)
            : this()
        {
            this.CertificateStream = certificateStream;
        }

        /// <summary>
        /// Create new digital signature by guid of certificate and guid of appearence image.
        /// </summary>
        /// <param name="certificateGuid">Certificate guid.</param>
        /// <param name="appearenceImageGuid">Appearence image guid.</param>
        protected SignDigitalOptions(string certificateGuid, string appearenceImageGuid)
            : this(certificateGuid)
        {
            // The certificate constructor runs first, so the certificate is in place before the
            // appearance image is set.
            this.ImageGuid = appearenceImageGuid;
        }

        /// <summary>
        /// Create new digital signature by guid of certificate and stream of appearence image.
        /// </summary>
        /// <param name="certificateGuid">Certificate guid.</param>
        /// <param name="appearenceImageStream">Apparence image stream.</param>
        protected SignDigitalOptions(string certificateGuid, Stream appearenceImageStream)
            : this(certificateGuid)
        {
            this.ImageStream = appearenceImageStream;
        }

        /// <summary>
        /// Create new digital signature by stream of certificate and guid of appearence image.
        /// </summary>
        /// <param name="certificateStream">Certificate stream.</param>
        /// <param name="appearenceImageGuid">Appearence image guid.</param>
        protected SignDigitalOptions(Stream certificateStream, string appearenceImageGuid)
            : this(certificateStream)
        {
            this.ImageGuid = appearenceImageGuid;
        }

        /// <summary>
        /// Create new digital signature by stream of certificate and stream of appearence image.
        /// </summary>
        /// <param name="certificateStream">Certificate stream.</param>
        /// <param name="appearenceImageStream">Appearence image stream.</param>
        protected SignDigitalOptions(Stream certificateStream, Stream appearenceImageStream)
            : this(certificateStream)
        {
            this.ImageStream = appearenceImageStream;
        }
        #endregion

        #region Public Properties. 

        /// <summary>
        /// Gets or sets the password.
        /// </summary>
        public string Password
        {
            get { return password; }
            set { password = value; }
        }

        /// <summary>
        /// Gets or sets digital signature comments.
        /// </summary>
        public DigitalSignature Signature
        {
            get { return signature; }
            set { signature = value; }
        }

        /// <summary>
        /// Gets or sets guid certificate if was uploaded before by using <see cref="GalnoRas.Signature.Config.SignatureConfig">SignatureConfig</see>.
        /// </summary>
        public string CertificateGuid
        {
            // Every constructor creates the holder, and nothing outside the constructor replaces
            // it, so it is not null here.
            get { return this.GetCertificateHolder().GetFilePath(); }
            set { this.GetCertificateHolder().SetFilePath(value); }
        }

        /// <summary>
        /// Gets or sets stream certificate for adding signature.
        /// </summary>
        public Stream CertificateStream
        {
            get { return this.GetCertificateHolder().GetInputStream(); }
            set { this.GetCertificateHolder().SetInputStream(value); }
        }
        #endregion

        /// <summary>
        /// Gets the X actual certificate.
        /// </summary>
        /// <returns></returns>
        internal X509Certificate2 GetCertificate()
        {
            // A certificate loaded from the holder wins. The signature's own certificate is used
            // only when loading yields null.
            var x509Certificate = GetCertificateHolder().LoadCertificate(this, Password, true);
            if (x509Certificate == null && this.Signature != null && this.Signature.Certificate != null)
            {
                x509Certificate = this.Signature.Certificate;
            }
            return x509Certificate;
        }

        /// <summary>
        /// Gets actual signature.
        /// </summary>
        /// <returns>
        /// Actual signature.
        /// </returns>
        internal Aspose.Cells.DigitalSignatures.DigitalSignature CreateDigitalSignature()
        {
            // With no Signature, the comments are empty and the sign time is the current local
            // time.
            string signatureComments = this.Signature != null ? this.Signature.Comments : string.Empty;
            DateTime signDate = this.Signature != null ? this.Signature.SignTime : DateTime.Now;
            return GetCertificateHolder().CreateDigitalSignature(this, Password, signatureComments, signDate);
        }

        /// <summary>
        /// Gets the certificate.
        /// </summary>
        /// <returns></returns>
        internal CertificateProvider GetCertificateHolder()
        {
            return certificate;
        }

        /// <summary>
        /// Sets the certificate.
        /// </summary>
        /// <param name="value">The value.</param>
        private void SetCertificateHolder(CertificateProvider value)
        {
            this.certificate = value;
        }

        /// <summary>
        /// Releases the held resources.
        /// </summary>
        internal override void ClearResources()
        {
            // Base resources are released first, then the certificate stream. The holder object
            // itself is kept.
            base.ClearResources();
            if (GetCertificateHolder() != null)
            {
                GetCertificateHolder().ReleaseStream();
            }
        }

        /// <summary>
        /// Validates all required properties.
        /// </summary>
        internal override void ValidateOptions()
        {
            // A certificate path or a stream is required. The password is not checked here.
            if (string.IsNullOrEmpty(this.CertificateGuid) && this.CertificateStream == null)
            {
                this.ThrowError(StringDecryptor.GetString(-2029199888), new string[0]);
            }
        }

        /// <summary>
        /// Creates the renderer for the signature.
        /// </summary>
        /// <returns></returns>
        internal override ImageConverter CreateState()
        {
            // Digital signatures use the plain image renderer, not the barcode renderer used for
            // QR codes.
            return new ImageConverter();
        }

        /// <summary>
        /// Creates the image options.
        /// </summary>
        /// <returns></returns>        
        internal virtual SignImageOptions CreateImageOptions()
        {
            // The base returns null, so callers must treat null as no image options.
            return null;
        }
    }
}
