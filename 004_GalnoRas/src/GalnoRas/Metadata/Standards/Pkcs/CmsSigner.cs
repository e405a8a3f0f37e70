namespace GalnoRas.Metadata.Standards.Pkcs
{
    using GalnoRas.Metadata.Common;
    using System;
    using System.Linq;
    using System.Runtime.InteropServices;
    
    /// <summary>
    /// Describes CMS signer info.
    /// </summary>
    [ComVisible(false)]
    public class CmsSigner : CustomPackage
    {
        
        /// <summary>
        /// Gets the signer identifier.
        /// </summary>
        /// <value>The signer identifier.</value>
        public byte[] SignerIdentifier
        {
            get
            {
                // Raw identifier bytes, returned without interpretation.
                byte[] result = this.GetValue("SignerIdentifier").ToArray<byte>();
                return result;
            }
        }
        
        internal void SetSignerIdentifier(byte[] value)
        {
            this.SetValue("SignerIdentifier", (object)value);
        }
        
        /// <summary>
        /// Gets the hash algorithm.
        /// </summary>
        /// <value>The digest algorithm.</value>
        public Oid DigestAlgorithm
        {
            get
            {
                Oid result = this.GetValue("DigestAlgorithm").ToClass<Oid>();
                return result;
            }
        }
        
        internal void SetDigestAlgorithm(Oid value)
        {
            this.SetValue("DigestAlgorithm", (object)value);
        }
        
        /// <summary>
        /// Gets the signed attributes.
        /// </summary>
        /// <value>The signed attributes.</value>
        public CmsAttribute[] SignedAttributes
        {
            get
            {
                // The storage key "SignerAttributes" differs from the property name, and
                // SetSignedAttributes must use it too.
                CmsAttribute[] result = this.GetValue("SignerAttributes").ToArray<CmsAttribute>();
                return result;
            }
        }
        
        internal void SetSignedAttributes(CmsAttribute[] value)
        {
            this.SetValue("SignerAttributes", (object)value);
        }
        
        /// <summary>
        /// Gets the signature algorithm.
        /// </summary>
        /// <value>The signature algorithm.</value>
        public Oid SignatureAlgorithm
        {
            get
            {
                Oid result = this.GetValue("SignatureAlgorithm").ToClass<Oid>();
                return result;
            }
        }
        
        internal void SetSignatureAlgorithm(Oid value)
        {
            this.SetValue("SignatureAlgorithm", (object)value);
        }
        
        /// <summary>
        /// Gets the signature value.
        /// </summary>
        /// <value>The signature value.</value>
        public string SignatureValue
        {
            get
            {
                // The signature value is kept as a string, read through ToString.
                string result = this.GetValue("SignatureValue").ToString();
                return result;
            }
        }
        
        internal void SetSignatureValue(string value)
        {
            this.SetValue("SignatureValue", (object)value);
        }
        
        /// <summary>
        /// Gets the unsigned attributes.
        /// </summary>
        /// <value>The unsigned attributes.</value>
        public CmsAttribute[] UnsignedAttributes
        {
            get
            {
                // SigningTime reads its value from the signed attributes and these unsigned attributes.
                CmsAttribute[] result = this.GetValue("UnsignedAttributes").ToArray<CmsAttribute>();
                return result;
            }
        }
        
        internal void SetUnsignedAttributes(CmsAttribute[] value)
        {
            this.SetValue("UnsignedAttributes", (object)value);
        }
        
        /// <summary>
        /// Gets the signing time.
        /// </summary>
        public System.Nullable<System.DateTime> SigningTime
        {
            // Null when no matching attribute is found.
            get
            {
                // The signed attributes are searched first, then the unsigned ones. Either set may
                // be missing.
                foreach (CmsAttribute attribute in (this.SignedAttributes ?? new CmsAttribute[0]).Concat(this.UnsignedAttributes ?? new CmsAttribute[0]))
                {
                    // The attribute is matched by its exact OID string. The first match returns,
                    // and later matches are ignored.
                    if (attribute.Oid.Value == "1.2.840.113549.1.9.5")
                    {
                        return Base128Decoder.bozk(attribute.Value);
                    }
                }
                return null;
            }
        }
    }
}
