/*
 * Describes a PDF digital signature, adding contact info, location, reason, a type, a time stamp
 * and a display flag to the base signature. One internal constructor fills the instance from a
 * signature field read from a document: it copies the text fields and time, runs verification and
 * loads the signer certificate. Equality extends the base check with the three text fields only,
 * and Clone goes through a copy constructor.
 */
namespace GalnoRas.Signature.Domain
{
    using System;
    using System.Diagnostics;
    using System.Runtime.InteropServices;
    using System.Security.Cryptography.X509Certificates;

    using DraneZo.Forms;

    [ComVisible(false)]
    public class PdfDigitalSignature : DigitalSignature
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string contactInfo;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string location;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string reason;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private PdfDigitalSignatureType type;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private TimeStamp timeStamp;

        /// <summary>
        /// Starts true, while the other fields start at their defaults.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool showProperties = true;

        public PdfDigitalSignature()
        {
        }

        public PdfDigitalSignature(X509Store store)
            : base(store)
        {
        }

        public PdfDigitalSignature(X509Store store, int index)
            : base(store, index)
        {
        }

        public PdfDigitalSignature(X509Certificate2 certificate)
            : base(certificate)
        {
        }

        /// <summary>
        /// When the field holds no signature, every property keeps its default, including IsValid.
        /// </summary>
        internal PdfDigitalSignature(SignatureField signatureField)
        {
            DraneZo.Forms.Signature signature = signatureField.Signature;

            if (signature != null)
            {
                Comments = string.Empty;
                ContactInfo = signature.ContactInfo;
                Location = signature.Location;
                Reason = signature.Reason;
                SignTime = signature.Date;

                // Verification and certificate loading share one try block, so if Verify succeeds
                // but reading the certificate throws, IsValid still ends up false.
                try
                {
                    IsValid = signature.Verify();

                    // The extracted stream is disposed when the block exits, even if loading
                    // throws.
                    using (var stream = signatureField.ExtractCertificate())
                    {
                        Certificate = SignatureCertificateProvider.LoadCertificate(stream, string.Empty);
                    }
                }
                catch (Exception ex)
                {
                    // The null-conditional call skips logging when GetSettings returns null, but
                    // IsValid is still set to false.
                    GetSettings()?.LogError("Error verifying digital signature", ex);
                    IsValid = false;
                }
            }
        }

        /// <summary>
        /// Besides what the base copy takes, this copies Comments, ContactInfo, Location and
        /// Reason; Type, TimeStamp and ShowProperties start at their defaults in the new instance.
        /// </summary>
        internal PdfDigitalSignature(PdfDigitalSignature value)
            : base(value)
        {
            Comments = value.Comments;
            ContactInfo = value.ContactInfo;
            Location = value.Location;
            Reason = value.Reason;
        }

        public string ContactInfo 
        {
            get { return this.contactInfo; }

            set { this.contactInfo = value; }
        }

        public string Location 
        {
            get { return this.location; }

            set { this.location = value; }
        }

        public string Reason 
        {
            get { return this.reason; }

            set { this.reason = value; }
        }

        /// <summary>
        /// Gets or sets the type
        /// </summary>
        public PdfDigitalSignatureType Type 
        {
            get { return this.type; }

            set { this.type = value; }
        }

        public TimeStamp TimeStamp 
        {
            get { return this.timeStamp; }

            set { this.timeStamp = value; }
        }

        public bool ShowProperties 
        {
            get { return this.showProperties; }

            set { this.showProperties = value; }
        }

        /// <summary>
        /// A false result from the base check returns at once; otherwise obj must also be a
        /// PdfDigitalSignature with equal ContactInfo, Location and Reason, compared by string
        /// value.
        /// </summary>
        public override bool Equals(object obj)
        {
            bool b = base.Equals(obj);

            if (b)
            {
                PdfDigitalSignature that = obj as PdfDigitalSignature;
                b = that != null;
                b = b && ContactInfo == that.ContactInfo;
                b = b && Location == that.Location;
                b = b && Reason == that.Reason;
            }

            return b;
        }

        /// <summary>
        /// Uses only the base hash, so the extra fields compared in Equals do not change it; any
        /// two objects Equals accepts have already passed base.Equals.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override object Clone()
        {
            return new PdfDigitalSignature(this);
        }
    }
}
