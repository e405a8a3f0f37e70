namespace GalnoRas.Metadata.Standards.Pkcs
{
    using GalnoRas.Metadata.Common;
    using GalnoRas.Metadata.Formats.Font;
    using System;
    using System.Linq;
    using System.Runtime.InteropServices;
    
    /// <summary>
    /// Serves as a container for PKCS#7/CMS signatures.
    /// </summary>
    [ComVisible(false)]
    public sealed class CmsPackage : CustomPackage
    {
        
        /// <summary>
        /// Initializes a new instance of the <see cref="CmsPackage" /> class.
        /// </summary>
        /// <param name="signatures">The signatures.</param>
        /// <param name="flags">The flags.</param>
        internal CmsPackage(Cms[] signatures, OpenTypeDigitalSignatureFlags? flags) : 
                base(MetadataType.DigitalSignature)
        {
            // Flags are stored as a nullable int, not as the enum type, and the Flags getter
            // converts them back.
            OpenTypeDigitalSignatureFlags? local = flags;
            System.Nullable<int> nullableValue;
            if (local.HasValue)
            {
                // The flags pass through ushort before widening to int. For example, a flag value
                // of 1 is stored as int 1.
                nullableValue = new System.Nullable<int>(((ushort)(local.GetValueOrDefault())));
            }
            else
            {
                // Absent flags are stored as a null int?, so the getter can return null rather
                // than a zero flag.
                nullableValue = default(System.Nullable<int>);
            }
            // The signatures array is stored as given, under "Signatures".
            this.SetValue("Signatures", (object)signatures);
            this.SetValue("Flags", (object)nullableValue);
        }
        
        /// <summary>
        /// Gets an array of signatures intended by the signer.
        /// </summary>
        /// <value>The signatures.</value>
        public Cms[] Signatures
        {
            get
            {
                Cms[] result = this.GetValue("Signatures").ToArray<Cms>();
                return result;
            }
        }
        
        /// <summary>
        /// Gets the flag values set by the signer.
        /// </summary>
        /// <value>The flags.</value>
        public OpenTypeDigitalSignatureFlags? Flags
        {
            get
            {
                // Reads the int written by the constructor and casts it back through ushort, so
                // the stored value 1 reads back as the enum value 1.
                System.Nullable<int> result = this.GetValue("Flags").ToStruct<int>();
                if (!result.HasValue)
                {
                    // Null stays null; it is not turned into a default flag value.
                    return default(OpenTypeDigitalSignatureFlags?);
                }
                return new OpenTypeDigitalSignatureFlags?(((OpenTypeDigitalSignatureFlags)((ushort)(result.GetValueOrDefault()))));
            }
        }
    }
}
