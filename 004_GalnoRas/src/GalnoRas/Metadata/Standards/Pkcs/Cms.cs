namespace GalnoRas.Metadata.Standards.Pkcs
{
    using GalnoRas.Metadata.Standards.Signing;
    using System;
    using System.Linq;
    using System.Runtime.InteropServices;
    
    /// <summary>
    /// PKCS#7/CMS (low-level) signature.
    /// </summary>
    [ComVisible(false)]
    public class Cms : DigitalSignature
    {
        
        /// <summary>
        /// Gets the digest (hash) algorithms used to create the signature.
        /// </summary>
        /// <value>The digest algorithms.</value>
        public Oid[] DigestAlgorithms
        {
            get
            {
                // Stored under "DigestAlgorithms"; SetDigestAlgorithms must use the same key.
                Oid[] result = this.GetValue("DigestAlgorithms").ToArray<Oid>();
                return result;
            }
        }
        
        internal void SetDigestAlgorithms(Oid[] value)
        {
            this.SetValue("DigestAlgorithms", (object)value);
        }
        
        /// <summary>
        /// Gets the encapsulated content data.
        /// </summary>
        /// <value>The encapsulated content.</value>
        public CmsEncapsulatedContent EncapsulatedContent
        {
            get
            {
                // The storage key "EncapsulatedContentInfo" differs from the property name, and
                // the setter must use it too.
                CmsEncapsulatedContent result = this.GetValue("EncapsulatedContentInfo").ToClass<CmsEncapsulatedContent>();
                return result;
            }
        }
        
        internal void SetEncapsulatedContent(CmsEncapsulatedContent value)
        {
            this.SetValue("EncapsulatedContentInfo", (object)value);
        }
        
        /// <summary>
        /// Gets the list of certificates.
        /// </summary>
        /// <value>The certificates.</value>
        public CmsCertificate[] Certificates
        {
            get
            {
                CmsCertificate[] result = this.GetValue("Certificates").ToArray<CmsCertificate>();
                return result;
            }
        }
        
        internal void SetCertificates(CmsCertificate[] value)
        {
            this.SetValue("Certificates", (object)value);
        }
        
        /// <summary>
        /// Gets the information about signers.
        /// </summary>
        /// <value>The signers.</value>
        public CmsSigner[] Signers
        {
            get
            {
                // The storage key "SignerInfoEntries" differs from the property name, and the
                // setter must use it too.
                CmsSigner[] result = this.GetValue("SignerInfoEntries").ToArray<CmsSigner>();
                return result;
            }
        }
        
        internal void SetSigners(CmsSigner[] value)
        {
            this.SetValue("SignerInfoEntries", (object)value);
        }
        
        /// <summary>
        /// Gets the time the signature was created.
        /// </summary>
        public override System.DateTime SignTime
        {
            // Overrides the stored "SignTime" value and uses signer data instead.
            get
            {
                // Signers are checked in order, and the first one with a signing time wins; later
                // signers are ignored.
                foreach (CmsSigner signer in this.Signers)
                {
                    if (signer.SigningTime.HasValue)
                    {
                        return signer.SigningTime.Value;
                    }
                }
                // Returns MinValue, not null, when no signer has a signing time, matching the base
                // property.
                return System.DateTime.MinValue;
            }
        }
    }
}
