namespace GalnoRas.Metadata.Standards.Pkcs
{
    using GalnoRas.Metadata.Common;
    using System.Linq;
    using System.Runtime.InteropServices;
    
    /// <summary>
    /// Represents encapsulated content info.
    /// </summary>
    [ComVisible(false)]
    public class CmsEncapsulatedContent : CustomPackage
    {
        
        /// <summary>
        /// Gets the content type.
        /// </summary>
        /// <value>The content type.</value>
        public Oid ContentType
        {
            get
            {
                // The content type is stored as an Oid package under "ContentType".
                return this.GetValue(@"ContentType").ToClass<Oid>();
            }
        }
        
        internal void SetContentType(Oid value)
        {
            this.SetValue(@"ContentType", (object)value);
        }
        
        /// <summary>
        /// Gets the raw data.
        /// </summary>
        /// <value>The content raw data.</value>
        public byte[] ContentRawData
        {
            get
            {
                // The storage key "RawData" differs from the property name ContentRawData, and the
                // setter must use the same key.
                return this.GetValue("RawData").ToArray<byte>();
            }
        }
        
        internal void SetContentRawData(byte[] value)
        {
            this.SetValue("RawData", (object)value);
        }
    }
}
