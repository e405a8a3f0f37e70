/*
 * Adds a second header extension object on top of EmfMetafileHeaderExtension1. When built from an
 * extension-1 header, an instance gets that header's fields through the base copy constructor and
 * keeps a fresh default second extension. When built from another extension-2 header, it also
 * takes the source's second extension by reference.
 */
namespace SelneNo.FileFormats.Emf.Emf.Records
{
    using SelneNo.FileFormats.Emf.Emf.Consts;
    using SelneNo.FileFormats.Emf.Emf.Objects;

    /// <summary>
    /// Defines the extended features of the EMF metafile format.
    /// </summary>
    [Configuration(FormatKind.Fields)]
    public sealed class EmfMetafileHeaderExtension2 : EmfMetafileHeaderExtension1
    {
        [Serialized]
        private EmfHeaderExtension2 emfHeaderExtension2 = new EmfHeaderExtension2();
        
        [DefaultConstructor]
        internal EmfMetafileHeaderExtension2()
        {
        }

        /// <summary>
        /// Overload resolution picks the EmfMetafileHeaderExtension1 copy constructor here, because
        /// header is statically of that type. As a result, the pixel-format bytes are carried over
        /// as well as the header fields.
        /// </summary>
        public EmfMetafileHeaderExtension2(EmfMetafileHeaderExtension1 header) : base(header)
        {
            this.EmfHeaderExtension1 = header.EmfHeaderExtension1;
        }

        public EmfMetafileHeaderExtension2(EmfMetafileHeaderExtension2 header) : base(header)
        {
            this.EmfHeaderExtension2 = header.EmfHeaderExtension2;
        }

        /// <summary>
        /// Gets the header extension 2 object.
        /// </summary>
        public EmfHeaderExtension2 EmfHeaderExtension2
        {
            get { return this.emfHeaderExtension2; }
            set { this.emfHeaderExtension2 = value; }
        }
    }
}
