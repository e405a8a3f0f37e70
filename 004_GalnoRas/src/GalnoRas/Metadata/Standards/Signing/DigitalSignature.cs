namespace GalnoRas.Metadata.Standards.Signing
{
    using GalnoRas.Metadata.Common;
    using System;
    using System.Linq;
    using System.Runtime.InteropServices;
    
    /// <summary>
    /// Represents generic Digital Signature information.
    /// </summary>
    [ComVisible(false)]
    public class DigitalSignature : CustomPackage
    {
        
        /// <summary>
        /// Gets the comments.
        /// </summary>
        /// <value>The comments.</value>
        public string Comments
        {
            get
            {
                // Null when no comment has been stored.
                return this.GetValue("Comments").ToClass<string>();
            }
        }
        
        internal void SetComments(string value)
        {
            this.SetValue("Comments", (object)value);
        }
        
        /// <summary>
        /// Gets a boolean value indicating whether signature is valid.
        /// </summary>
        public virtual System.Nullable<bool> IsValid
        {
            get
            {
                // Null means no validity result was stored; it is distinct from false.
                return this.GetValue("IsValid").ToStruct<bool>();
            }
        }
        
        /// <summary>
        /// Virtual, so a derived signature type can change how validity is recorded.
        /// </summary>
        internal virtual void SetIsValid(System.Nullable<bool> value)
        {
            this.SetValue("IsValid", (object)value);
        }
        
        /// <summary>
        /// Gets the time the signature was created.
        /// </summary>
        public virtual System.DateTime SignTime
        {
            get
            {
                // Returns MinValue when no time was stored. Cms overrides this and reads signer
                // data instead.
                return this.GetValue("SignTime").ToStruct<System.DateTime>(System.DateTime.MinValue);
            }
        }
        
        /// <summary>
        /// Virtual, so derived types can intercept it; Cms's SignTime getter does not read this
        /// key.
        /// </summary>
        internal virtual void SetSignTime(System.DateTime value)
        {
            this.SetValue("SignTime", (object)value);
        }
        
        /// <summary>
        /// Gets the certificate subject.
        /// </summary>
        /// <value>The certificate subject.</value>
        public string CertificateSubject
        {
            get
            {
                return this.GetValue("CertificateSubject").ToClass<string>();
            }
        }
        
        internal void SetCertificateSubject(string value)
        {
            this.SetValue("CertificateSubject", (object)value);
        }
        
        /// <summary>
        /// Gets the certificate raw data.
        /// </summary>
        /// <value>The certificate raw data.</value>
        public byte[] CertificateRawData
        {
            get
            {
                // Raw certificate bytes under "CertificateRawData", separate from any
                // CmsCertificate data.
                return this.GetValue("CertificateRawData").ToArray<byte>();
            }
        }
        
        internal void SetCertificateRawData(byte[] value)
        {
            this.SetValue("CertificateRawData", (object)value);
        }
    }
}
