namespace GalnoRas.Metadata.Standards.Pkcs
{
    using GalnoRas.Metadata.Common;
    using System.Runtime.InteropServices;
    
    /// <summary>
    /// Represents attribute.
    /// </summary>
    [ComVisible(false)]
    public class CmsAttribute : CustomPackage
    {
        
        /// <summary>
        /// Gets the object identifier.
        /// </summary>
        /// <value>The object identifier.</value>
        public Oid Oid
        {
            get
            {
                // Reads the Oid package stored under "Oid"; SetOid writes the same key.
                return this.GetValue("Oid").ToClass<Oid>();
            }
        }
        
        internal void SetOid(Oid value)
        {
            this.SetValue("Oid", (object)value);
        }
        
        /// <summary>
        /// Gets the attribute value.
        /// </summary>
        /// <value>The value.</value>
        public string Value
        {
            get
            {
                // Reads the stored value as text through ToString.
                return this.GetValue(@"Value").ToString();
            }
        }
        
        internal void SetValue(string value)
        {
            // The two-argument call resolves to the base SetValue(key, value), not to this
            // one-argument overload.
            this.SetValue(@"Value", (object)value);
        }
    }
}
