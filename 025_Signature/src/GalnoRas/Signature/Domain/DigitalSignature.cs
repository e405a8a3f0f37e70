using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Security.Cryptography.Pkcs;
using System.Security.Cryptography.X509Certificates;
using GalnoRas.Signature.Options;

namespace GalnoRas.Signature.Domain
{
    /// <summary>
    /// Base digital signature class
    /// </summary>		
    public class DigitalSignature : BaseSignature
    {
        #region Fields

        /// <summary>
        /// Certificate can be null. The default constructor passes null to Initialize, and the
        /// store constructor leaves it unset when the index is out of range.
        /// </summary>
        private X509Certificate2 certificate;
        private string comments;
        private bool isValid;
        private DigitalSignatureType signatureType;
        private DateTime signTime;
        private StoreName certificateStoreName;
        private StoreLocation certificateStoreLocation;

        #endregion

        #region Constructors

        /// <summary>
        /// Default constructor
        /// </summary>
        public DigitalSignature()
        {
            // Initialize runs with no certificate, so the defaults listed there apply. Derived
            // constructors that call no other base constructor also start from this state.
            Initialize(null);
        }

        /// <summary>
        /// Load certificate by store
        /// </summary>
        /// <param name="store">
        /// store with certificates
        /// </param>        
        public DigitalSignature(X509Store store) : this(store, 0)
        {
        }

        /// <summary>
        /// Load certificate by store
        /// </summary>
        /// <param name="store">
        /// store with certificates
        /// </param>
        /// <param name="index">
        /// certificate index in store 
        /// </param>        
        public DigitalSignature(X509Store store, int index)
        {
            // open the certificate store
            store.Open(OpenFlags.OpenExistingOnly);
            // The store is opened with OpenExistingOnly, so a store that does not exist throws
            // instead of being created. When index is not below Count, Initialize is skipped and
            // every field keeps its type default, including a null Certificate.
            X509Certificate2Collection certificates = store.Certificates;

            // check if we have enough certificates in the store and if the specified index is valid
            if (certificates.Count > index)
            {
                // get a specific certificate from the store
                this.Initialize(certificates[index]);
            }
        }

        /// <summary>
        /// Construct from certificate
        /// </summary>
        /// <param name="certificate">
        /// certificate
        /// </param>
        public DigitalSignature(X509Certificate2 certificate)
        {
            Initialize(certificate);
        }
        #endregion

        #region Properties

        /// <summary>
        /// Get or set the certificate
        /// </summary>
        public X509Certificate2 Certificate
        {
            get { return this.certificate; }
            set { this.certificate = value; }
        }

        /// <summary>
        /// Get or set the Comments
        /// </summary>
        public string Comments
        {
            get { return this.comments; }
            set { this.comments = value; }
        }

        /// <summary>
        /// Get or set is valid
        /// </summary>
        public bool IsValid
        {
            get { return this.isValid; }
            set { this.isValid = value; }
        }

        /// <summary>
        /// Get or set the signature type
        /// </summary>
        public DigitalSignatureType SignatureType
        {
            get { return this.signatureType; }
            set { this.signatureType = value; }
        }

        /// <summary>
        /// Get or set the sign time
        /// </summary>
        public DateTime SignTime
        {
            get { return this.signTime; }
            set { this.signTime = value; }
        }

        /// <summary>
        /// Get or set the certificate store name
        /// </summary>
        public StoreName CertificateStoreName
        {
            get { return this.certificateStoreName; }
            set { this.certificateStoreName = value; }
        }

        /// <summary>
        /// Get or set the certificate store location
        /// </summary>
        public StoreLocation CertificateStoreLocation
        {
            get { return this.certificateStoreLocation; }
            set { this.certificateStoreLocation = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Load digital signatures from all known stores and locations
        /// </summary>
        /// <returns>
        /// list of digital signatures
        /// </returns>        
        public static List<DigitalSignature> LoadDigitalSignatures()
        {
            // Every StoreName is combined with every StoreLocation. A certificate held in several
            // stores appears once per store, and each entry is tagged with where it was found.
            List<DigitalSignature> signatures = new List<DigitalSignature>();

            // get the list of store names
            foreach (StoreName storeName in Enum.GetValues(typeof(StoreName)))
            {
                List<DigitalSignature> list = LoadDigitalSignatures(storeName);
                signatures.AddRange(list);
            }

            return signatures;
        }

        /// <summary>
        /// Load digital signatures from all known locations
        /// </summary>
        /// <param name="storeName">
        /// store name
        /// </param>
        /// <returns>
        /// list of digital signatures
        /// </returns>        
        public static List<DigitalSignature> LoadDigitalSignatures(StoreName storeName)
        {
            // Each store is opened with OpenExistingOnly, so an exception from one absent store
            // propagates through every overload. No partial list is returned in that case.
            List<DigitalSignature> signatures = new List<DigitalSignature>();

            // get the list of store locations
            foreach (StoreLocation storeLocation in Enum.GetValues(typeof(StoreLocation)))
            {
                List<DigitalSignature> list = LoadDigitalSignatures(storeName, storeLocation);
                signatures.AddRange(list);
            }

            return signatures;
        }

        /// <summary>
        /// Load digital signatures from the defined store name and location
        /// </summary>
        /// <param name="storeName">
        /// store name
        /// </param>
        /// <param name="storeLocation">
        /// store location
        /// </param>
        /// <returns>
        /// list of digital signatures
        /// </returns>        
        public static List<DigitalSignature> LoadDigitalSignatures(StoreName storeName, StoreLocation storeLocation)
        {
            List<DigitalSignature> signatures = new List<DigitalSignature>();

            // open the certificate store
            X509Store store = new X509Store(storeName, storeLocation);
            // OpenExistingOnly makes an absent store throw rather than be created.
            store.Open(OpenFlags.OpenExistingOnly);

            try
            {
                // check if the store holds any certificates
                if (store.Certificates != null && store.Certificates.Count > 0)
                {
                    X509Certificate2Enumerator certificatesEnumerator = store.Certificates.GetEnumerator();
                    while (certificatesEnumerator.MoveNext())
                    {
                        DigitalSignature signature = new DigitalSignature(certificatesEnumerator.Current);
                        // The store name and location must be set after construction, because the
                        // constructor runs Initialize, which resets them to My and CurrentUser.
                        signature.CertificateStoreName = storeName;
                        signature.CertificateStoreLocation = storeLocation;

                        signatures.Add(signature);
                    }
                }
            }
            finally
            {
                store.Close();
            }

            return signatures;
        }
        #endregion

        #region Helper Methods

        /// <summary>
        /// Init values
        /// </summary>
        /// <param name="certificate">
        /// certificate
        /// </param>
        internal void Initialize(X509Certificate2 certificate)
        {
            // These are the starting values for every constructor that calls this method. SignTime
            // is the local time of creation, not of any signing, until something overwrites it.
            // IsValid stays false and the type stays Unknown until a reader fills them.
            this.Certificate = certificate;
            this.Comments = string.Empty;
            this.IsValid = false;
            this.SignatureType = DigitalSignatureType.Unknown;
            this.SignTime = DateTime.Now;
            this.CertificateStoreName = StoreName.My;
            this.CertificateStoreLocation = StoreLocation.CurrentUser;
        }
        #endregion
    }
}
