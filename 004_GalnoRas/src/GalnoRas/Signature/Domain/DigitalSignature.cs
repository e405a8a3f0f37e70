using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Cryptography.X509Certificates;
using GalnoRas.Signature.Domain.Signatures.MetaInfo;
using ZenbeMex.DigitalSignatures;
using Aspose.Cells.DigitalSignatures;

namespace GalnoRas.Signature.Domain
{
    /// <summary>
    /// Implements the digital certificate signature.
    /// </summary>
    [ComVisible(false)]
    public class DigitalSignature : BaseSignature
    {
        /// <summary>
        /// Certificate.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        X509Certificate2 certificate;
        /// <summary>
        /// Comment for the signature.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string comments;
        /// <summary>
        /// Shows is signature valid.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        bool isValid;
        /// <summary>
        /// Signing time.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        DateTime signTime = DateTime.UtcNow;
        /// <summary>
        /// Certificate's custom store name.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string customStoreName;
        /// <summary>
        /// Certificate's store name.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private StoreName certificateStore;
        /// <summary>
        /// Certificate's store location.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private StoreLocation certificateStoreLocation;
        /// <summary>
        /// XAdES certificate form info.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private XAdESType xAdESType;
        
        /// <summary>
        /// Initializes a new instance of the <see cref="DigitalSignature"/> class.
        /// </summary>
        public DigitalSignature()
            : base(SignatureType.Digital)
        {
            // This starts with no certificate, empty comments, My and CurrentUser, and no XAdES
            // form.
            SetCertificate(null);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DigitalSignature"/> class.
        /// </summary>
        /// <param name="signatureId">Signature identifier.</param>
        public DigitalSignature(string signatureId)
            : base(SignatureType.Digital)
        {
            SetCertificate(null);
            SetSignatureId(signatureId);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DigitalSignature"/> class from the certificate store.
        /// </summary>
        /// <param name="store"><see cref="X509Store"/>.</param>
        /// <param name="index">Index of certificate in the certificate store.</param>
        public DigitalSignature(X509Store store, int index)
            : base(SignatureType.Digital)
        {
            // If index is not below the count, SetCertificate is never called. Comments then stay
            // null and the store name and location keep their enum defaults instead of My and
            // CurrentUser.
            store.Open(OpenFlags.OpenExistingOnly);
            var cs = store.Certificates;
            if (cs.Count > index)
            {
                SetCertificate(cs[index]);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DigitalSignature"/> class from the certificate store.
        /// </summary>
        /// <param name="certificate">Certificate from store.</param>
        public DigitalSignature(X509Certificate2 certificate)
            : base(SignatureType.Digital)
        {
            SetCertificate(certificate);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DigitalSignature"/> class.
        /// </summary>
        /// <param name="mySource">My source.</param>
        internal DigitalSignature(DigitalSignature mySource)
            : base(SignatureType.Digital, mySource)
        {
            // The certificate, comments, validity, time, store details and XAdES type are copied.
            // The clone shares the same X509Certificate2 object.
            Certificate = mySource.Certificate;
            Comments = mySource.Comments;
            IsValid = mySource.IsValid;
            SignTime = mySource.SignTime;
            CertificateStoreName = mySource.CertificateStoreName;
            CertificateStoreLocation = mySource.CertificateStoreLocation;
            CertificateCustomStoreName = mySource.CertificateCustomStoreName;
            SetXAdesType(mySource.XAdESType);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DigitalSignature"/> class.
        /// </summary>
        /// <param name="mySource">My source.</param>
        internal DigitalSignature(ZenbeMex.DigitalSignatures.DigitalSignature mySource)
            : base(SignatureType.Digital)
        {
            // A fresh GUID is generated on every conversion.
            SetSignatureId(Guid.NewGuid().ToString());
            Certificate = mySource.CertificateHolder.Certificate;
            Comments = mySource.Comments;
            IsValid = mySource.IsValid;
            SignTime = mySource.SignTime;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DigitalSignature"/> class.
        /// </summary>
        /// <param name="mySource">My source.</param>
        internal DigitalSignature(Aspose.Cells.DigitalSignatures.DigitalSignature mySource)
            : base(SignatureType.Digital)
        {
            // Like the Words and Slides conversions, this skips SetCertificate, so store name and
            // location keep enum defaults. Each conversion gets a fresh GUID, so converting the
            // same source twice yields different ids.
            SetSignatureId(Guid.NewGuid().ToString());
            Comments = mySource.Comments;
            SignTime = mySource.SignTime;
            IsValid = mySource.IsValid;
            // Only the XAdES form is carried over; every other Cells value becomes None.
            SetXAdesType(mySource.XAdESType == Aspose.Cells.DigitalSignatures.XAdESType.XAdES ? XAdESType.XAdES : XAdESType.None);
            Certificate = mySource.Certificate;
        }

        internal DigitalSignature(Aspose.Slides.DigitalSignature mySource)
            : base(SignatureType.Digital)
        {
            SetSignatureId(Guid.NewGuid().ToString());
            Comments = mySource.Comments;
            SignTime = mySource.SignTime;
            IsValid = mySource.IsValid;
            Certificate = mySource.Certificate;
        }

        /// <summary>
        /// Gets or sets the certificate.
        /// </summary>
        /// <value>
        /// The certificate.
        /// </value>
        public X509Certificate2 Certificate
        {
            get { return certificate; }
            set { certificate = value; }
        }

        /// <summary>
        /// Gets or sets the comments.
        /// </summary>
        /// <value>
        /// The comments.
        /// </value>
        public string Comments
        {
            get { return comments; }
            set { comments = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is valid.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is valid; otherwise, <c>false</c>.
        /// </value>
        public bool IsValid
        {
            get { return isValid; }
            set { isValid = value; }
        }

        /// <summary>
        /// Gets or sets the sign time.
        /// </summary>
        /// <value>
        /// The sign time.
        /// </value>
        public DateTime SignTime
        {
            get { return signTime; }
            set { signTime = value; }
        }

        /// <summary>
        /// Gets or sets the certificate's custom store name.
        /// </summary>
        /// <value>
        /// Certificate's store name.
        /// </value>
        public string CertificateCustomStoreName 
        {
            get { return customStoreName; }
            set { customStoreName = value; }
        }

        /// <summary>
        /// Gets or sets the certificate's store name.
        /// </summary>
        /// <value>
        /// Certificate's store name.
        /// </value>
        public StoreName CertificateStoreName
        {
            get { return certificateStore; }
            set { certificateStore = value; }
        }

        /// <summary>
        /// Gets or sets certificate's store location.
        /// </summary>
        /// <value>
        /// Certificate's store location.
        /// </value>
        public StoreLocation CertificateStoreLocation
        {
            get { return certificateStoreLocation; }
            set { certificateStoreLocation = value; }
        }

        /// <summary>
        /// Gets the XAdES type info.
        /// </summary>
        /// <value>
        /// The XAdES type info.
        /// </value>
        public XAdESType XAdESType
        {
            get { return xAdESType; }
        }

        internal void SetXAdesType(XAdESType type)
        {
            xAdESType = type;
        }

        /// <summary>
        /// Gets certificate's thumbprint.
        /// </summary>
        /// <value>Thumbprint.</value>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        public string Thumbprint
        {
            get 
            {
                // Null when no certificate is set, matching the Thumbprint written to metadata.
                return Certificate != null ? Certificate.Thumbprint : null;
            }
        }

        #region Overrided methods
        /// <summary>
        /// Equalses the specified object to compare.
        /// </summary>
        /// <param name="obj">The object to compare.</param>
        /// <returns>True if obj and this instance are the same type and represent the same value; otherwise, false.</returns>
        [SuppressMessage("Microsoft.Design",
                         "CA1062:Validate arguments of public methods")]
        public override bool Equals(object obj)
        {
            if (!base.Equals(obj))
                return false;

            var other = obj as DigitalSignature;
            // Date plus TimeOfDay together cover the full tick value. DateTime.Kind takes no part,
            // so the same ticks in Utc and Local compare equal.
            bool result = other != null && Comments == other.Comments && IsValid == other.IsValid &&
                          SignTime.Date.Equals(other.SignTime.Date) &&
                          SignTime.TimeOfDay.Equals(other.SignTime.TimeOfDay);
            if (result)
            {
                // && binds tighter than ||, so this means "both null or both set". It guarantees
                // other.Certificate is non-null for the serial number check below.
                result = other.Certificate == null && Certificate == null || other.Certificate != null && Certificate != null;
            }
            // compare certificates
            if (result && Certificate != null)
                result = Certificate.SerialNumber == other.Certificate.SerialNumber;
            // Certificates match on serial number alone. Issuer and thumbprint are not compared.
            return result;
        }
        /// <summary>
        /// Gets the hash code.
        /// </summary>
        public override int GetHashCode()
        {
            // The hash comes from the base alone. Equals requires base equality first, so equal
            // instances share a hash as long as the base keeps its own Equals and hash in step.
            return base.GetHashCode();
        }
        /// <summary>
        /// Creates a clone of this instance.
        /// </summary>
        /// <returns>Cloned instance.</returns>
        public override object Clone()
        {
            return new DigitalSignature(this);
        }
        #endregion Overrided methods

        #region Certificates and smart cards

        /// <summary>
        /// Loads all of digital signatures from all the certificate stores for the current user account.
        /// </summary>
        /// <returns>List of digital signatures.</returns>
        /// <exception cref="System.ArgumentException">Failed to open Store.</exception>
        public static List<DigitalSignature> LoadDigitalSignatures()
        {
            var result = new List<DigitalSignature>();
            // Each StoreName is opened at every StoreLocation: 8 names times 2 locations gives 16
            // opens. Nothing here catches the open error, so one missing store aborts the whole
            // load and returns no partial list.
            foreach (var value in Enum.GetValues(typeof(StoreName)))
            {
                List<DigitalSignature> digitalSignatures = LoadDigitalSignatures((StoreName)value);
                result.AddRange(digitalSignatures);
            }
            return result;
        }

        /// <summary>
        /// Loads the digital signatures from all certificate stores for the current user account.
        /// </summary>
        /// <param name="storeName">Name of the store.</param>
        /// <returns>List of digital signatures.</returns>
        /// <exception cref="System.ArgumentException">Failed to open Store.</exception>
        public static List<DigitalSignature> LoadDigitalSignatures(StoreName storeName)
        {
            List<DigitalSignature> result = new List<DigitalSignature>();
            foreach (var value in Enum.GetValues(typeof(StoreLocation)))
            {
                List<DigitalSignature> digitalSignatures = LoadDigitalSignatures(storeName, (StoreLocation)value);
                result.AddRange(digitalSignatures);
            }
            return result;
        }

        /// <summary>
        /// Loads digital signatures from all certificate stores for the current user or local machine account.
        /// </summary>
        /// <param name="storeName">Name of the store.</param>
        /// <returns>List of digital signatures.</returns>
        /// <exception cref="System.ArgumentException">Failed to open Store.</exception>
        public static List<DigitalSignature> LoadDigitalSignatures(string storeName)
        {
            // The string is treated as a custom store name and opened at every StoreLocation. Any
            // location where it does not exist throws.
            List<DigitalSignature> result = new List<DigitalSignature>();
            foreach (var value in Enum.GetValues(typeof(StoreLocation)))
            {
                List<DigitalSignature> digitalSignatures = LoadDigitalSignatures(storeName, (StoreLocation)value);
                result.AddRange(digitalSignatures);
            }
            return result;
        }

        /// <summary>
        /// Loads digital signatures from all certificate stores for the current user or local machine account.
        /// </summary>
        /// <param name="storeName">Name of the store.</param>
        /// <param name="storeLocation">Store location.</param>
        /// <returns>List of digital signatures.</returns>
        /// <exception cref="System.ArgumentException">Failed to open Store.</exception>
        public static List<DigitalSignature> LoadDigitalSignatures(StoreName storeName, StoreLocation storeLocation)
        {
            // Location comes first here. A null custom name selects the enum store.
            return ReadStoreCertificates(storeLocation, storeName, null);
        }

        /// <summary>
        /// Loads digital signatures from all certificate stores for the current user or local machine account.
        /// </summary>
        /// <param name="storeName">Name of the store.</param>
        /// <param name="storeLocation">Store location.</param>
        /// <returns>List of digital signatures.</returns>
        /// <exception cref="System.ArgumentException">Failed to open Store.</exception>
        public static List<DigitalSignature> LoadDigitalSignatures(string storeName, StoreLocation storeLocation)
        {
            // A null StoreName selects the custom name branch.
            return ReadStoreCertificates(storeLocation, null, storeName);
        }

        #endregion Certificates and smart cards

        #region private methods

        internal void SetCertificate(X509Certificate2 certificate)
        {
            Certificate = certificate;
            // SetCertificate resets every signature field, not only the certificate. Calling it on
            // an existing instance discards comments, validity, sign time, store details and XAdES
            // type.
            Comments = string.Empty;
            IsValid = false;
            // SignTime becomes the current UTC time, replacing the value from the field
            // initializer.
            SignTime = DateTime.UtcNow;
            CertificateStoreName = StoreName.My;
            CertificateStoreLocation = StoreLocation.CurrentUser;
            SetXAdesType(XAdESType.None);
        }
        #endregion private methods

        #region interface methods

        /// <summary>
        /// Creates the meta info object with current instance properties.
        /// </summary>
        /// <returns>DigitalSignatureMetaInfo object.</returns>
        internal override SignatureMetaInfo CreateMetaInfo()
        {
            // The id is assigned lazily and stored on this instance, so exported metadata always
            // carries a GUID and repeated exports reuse it.
            if (string.IsNullOrEmpty(SignatureId))
            {
                SetSignatureId(Guid.NewGuid().ToString());
            }
            // Row, Col and Rotation hold the sequence, priority and scale factor, not grid or
            // angle values. Keep this pairing if either side changes.
            var smi = new DigitalSignatureMetaInfo
                      {
                          Number = 1,
                          TypeName = "DigitalSignatureMetaInfo",
                          SignatureType = SignatureType,
                          GUID = SignatureId,
                          PageNumber = PageNumber.GetValueOrDefault(),
                          Row = GetSequence(),
                          Col = GetPriority(),
                          Left = Left,
                          Top = Top,
                          Width = Width,
                          Height = Height,
                          IsSignature = true,
                          Rotation = GetScaleFactor(),
                          Comments = Comments,
                          IsValid = IsValid,
                          CreatedOn = CreatedOn,
                          ModifiedOn = ModifiedOn,
                          SignTime = SignTime,
                          Thumbprint = Certificate == null ? null : Certificate.Thumbprint
                      };
            return smi;
        }

        /// <summary>
        /// Loads data from the metainfo object.
        /// </summary>
        /// <param name="info">The info.</param>
        internal override void LoadMetaInfo(SignatureMetaInfo info)
        {
            base.LoadMetaInfo(info);
            // Only comments, validity and times are restored. The certificate is not rebuilt from
            // metadata, so Certificate and Thumbprint stay as they were. Metadata of another type
            // loads base fields only.
            var meta = info as DigitalSignatureMetaInfo;
            if (meta != null)
            {
                Comments = meta.Comments;
                IsValid = meta.IsValid;
                SignTime = meta.SignTime;
                CreatedOn = meta.CreatedOn;
                ModifiedOn = meta.ModifiedOn;
            }
        }

        internal override bool NeedAddOutputStream()
        {
            return true;
        }

        #endregion interface methods
        #region Auxiliary methods

        internal static List<DigitalSignature> ReadStoreCertificates(StoreLocation storeLocation, StoreName? storeName, string customStoreName)
        {
            var result = new List<DigitalSignature>();
            // open store name
            X509Store store = null;
            if (storeName.HasValue)
            {
                store = new X509Store(storeName.Value, storeLocation);
            }
            else
            {
               // This branch runs only when no StoreName was given.
               store = new X509Store(customStoreName, storeLocation);
            }
            // try to open 
            try
            {
                // OpenExistingOnly makes a store that does not exist fail to open rather than be
                // created.
                store.Open(OpenFlags.OpenExistingOnly);
            }
            catch (Exception ex)
            {
                // The message names the custom store when one was given, otherwise the enum name,
                // such as "My".
                store.Close();
                var info = customStoreName ?? storeName.ToString();
                ErrorReporter2.ThrowArgumentException("GALNORAS.SIGNATURE.DIGITAL.WRONGCERTIFICATE.STORAGE", new object[] { info, ex.Message });
                // If the reporter call returns instead of throwing, this bare throw rethrows the
                // original open failure with its stack trace, so a failed open never goes on to
                // read certificates.
                throw;
            }

            try
            {
                // if all right - read certificates
                if (store.Certificates != null && store.Certificates.Count > 0)
                {
                    var signatures = store.Certificates.GetEnumerator();
                    while (signatures.MoveNext())
                    {
                        // The constructor runs SetCertificate, which resets the store name to My and
                        // the location to CurrentUser. The store details must therefore be assigned
                        // after construction, never before.
                        DigitalSignature ds = new DigitalSignature(signatures.Current);
                        if (customStoreName == null)
                        {
                            // My is used only when neither a StoreName nor a custom name was passed.
                            ds.CertificateStoreName = storeName == null ? StoreName.My : storeName.Value;
                        }
                        else
                        {
                            // In the custom store branch, CertificateStoreName keeps the My default
                            // from SetCertificate, so callers must check CertificateCustomStoreName
                            // first.
                            ds.CertificateCustomStoreName = customStoreName;
                        }
                        ds.CertificateStoreLocation = storeLocation;
                        result.Add(ds);
                    }
                }
            }
            finally
            {
                store.Close();
            }
            return result;
        }
        #endregion Auxiliary methods
    }
}
