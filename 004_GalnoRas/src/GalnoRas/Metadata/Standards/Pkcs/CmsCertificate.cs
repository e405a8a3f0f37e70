/*
 * Holds one certificate's validity bounds and raw bytes as named values in the CustomPackage
 * store. Each public getter reads back the key its internal setter writes, so values can be filled
 * only from inside the assembly.
 */
namespace GalnoRas.Metadata.Standards.Pkcs
{
    using GalnoRas.Metadata.Common;
    using System;
    using System.Linq;
    using System.Runtime.InteropServices;
    
    /// <summary>
    /// Represents X.509 certificate.
    /// </summary>
    [ComVisible(false)]
    public class CmsCertificate : CustomPackage
    {
        
        /// <summary>
        /// Gets the NotAfter.
        /// </summary>
        /// <value>The NotAfter.</value>
        public System.DateTime NotAfter
        {
            get
            {
                // When NotAfter was never set, this returns DateTime.MinValue rather than null, so
                // callers detect absence by comparing against MinValue.
                return this.GetValue("NotAfter").ToStruct<System.DateTime>(System.DateTime.MinValue);
            }
        }
        
        internal void SetNotAfter(System.DateTime value)
        {
            this.SetValue("NotAfter", (object)value);
        }
        
        /// <summary>
        /// Gets the NotBefore.
        /// </summary>
        /// <value>The NotBefore.</value>
        public System.DateTime NotBefore
        {
            get
            {
                // This key must match the one SetNotBefore writes character for character;
                // otherwise the getter finds nothing and returns MinValue.
                return this.GetValue(@"NotBefore ").ToStruct<System.DateTime>(System.DateTime.MinValue);
            }
        }
        
        internal void SetNotBefore(System.DateTime value)
        {
            this.SetValue(@"NotBefore ", (object)value);
        }
        
        /// <summary>
        /// Gets the certificate raw data.
        /// </summary>
        /// <value>The raw data.</value>
        public byte[] RawData
        {
            get
            {
                return this.GetValue("RawData").ToArray<byte>();
            }
        }
        
        internal void SetRawData(byte[] value)
        {
            this.SetValue("RawData", (object)value);
        }
    }
}
