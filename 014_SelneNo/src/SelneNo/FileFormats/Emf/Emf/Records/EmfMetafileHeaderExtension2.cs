using SelneNo.FileFormats.Emf.Emf.Objects;
using Newtonsoft.Json;

#pragma warning disable CS1591
namespace SelneNo.FileFormats.Emf.Emf.Records
{
    /// <summary>
    /// The <see cref="EmfMetafileHeaderExtension2"/> record specifies a logical second extension of the EMR header record.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public sealed class EmfMetafileHeaderExtension2 : EmfMetafileHeaderExtension1
    {
        /// <summary>
        /// Starts as a new object, so a header upgraded from extension 1 gets a default extension 2
        /// rather than null.
        /// </summary>
        [JsonProperty]
        private EmfHeaderExtension2 emfHeaderExtension2 = new EmfHeaderExtension2();

        /// <summary>
        /// Initializes a new instance of the <see cref="EmfMetafileHeaderExtension2"/> class.
        /// </summary>
        [JsonConstructor]
        internal EmfMetafileHeaderExtension2()
        {
        }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="EmfMetafileHeaderExtension2"/> class.
        /// </summary>
        /// <param name="header">The header.</param>
        public EmfMetafileHeaderExtension2(EmfMetafileHeaderExtension1 header) 
            : base(header)
        {
            // Upgrades an extension-1 header. Its extension 1 is carried over, while
            // EmfHeaderExtension2 keeps the default from its initializer.
            this.EmfHeaderExtension1 = header.EmfHeaderExtension1;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EmfMetafileHeaderExtension2" /> class.
        /// </summary>
        /// <param name="header">The header.</param>
        public EmfMetafileHeaderExtension2(EmfMetafileHeaderExtension2 header)
            : base(header)
        {
            // Only extension 2 is copied here. The remaining fields are copied by the base
            // constructors before this runs.
            EmfHeaderExtension2 = header.EmfHeaderExtension2;
        }

        /// <summary>
        /// Gets EMR header extension 2 record object.
        /// </summary>
        /// <remarks>The EMR header extension 2 record object, which includes transformation information.</remarks>
        public EmfHeaderExtension2 EmfHeaderExtension2
        {
            get
            {
                return this.emfHeaderExtension2;
            }
            set
            {
                this.emfHeaderExtension2 = value;
            }
        }
    }
}
