namespace GalnoRas.Metadata.Standards.Pkcs
{
    using GalnoRas.Metadata.Common;
    using System;
    using System.Runtime.InteropServices;
    
    /// <summary>
    /// Represents Object Identifier.
    /// </summary>
    [ComVisible(false)]
    public sealed class Oid : CustomPackage
    {
        
        /// <summary>
        /// Initializes a new instance of the <see cref="Oid"/> class.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="friendlyName">Name of the friendly.</param>
        internal Oid(string value, string friendlyName) : 
                base(MetadataType.DigitalSignature)
        {
            // Set through the internal setters, so an Oid can only be built inside the library.
            this.SetId(value);
            this.SetFriendlyName(friendlyName);
        }
        
        /// <summary>
        /// Gets the object identifier value.
        /// </summary>
        /// <value>The object identifier value.</value>
        public string Value
        {
            get
            {
                // The identifier is stored under "Id" but exposed as Value, and SetId writes the
                // same key.
                return this.GetValue(@"Id").ToString();
            }
        }
        
        internal void SetId(string value)
        {
            this.SetValue(@"Id", (object)value);
        }
        
        /// <summary>
        /// Gets the name of the friendly.
        /// </summary>
        /// <value>The name of the friendly.</value>
        public string FriendlyName
        {
            get
            {
                // Read through ToString from the value stored under "FriendlyName".
                return this.GetValue(@"FriendlyName").ToString();
            }
        }
        
        internal void SetFriendlyName(string value)
        {
            this.SetValue(@"FriendlyName", (object)value);
        }
    }
}
