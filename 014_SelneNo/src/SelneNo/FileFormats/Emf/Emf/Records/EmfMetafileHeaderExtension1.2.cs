/*
 * Extends the header with a first extension object and a pixel-format byte buffer. When built from
 * a plain EmfMetafileHeader, an instance keeps a new default extension object. When built from
 * another extension header, it takes that header's extension object and buffer by reference.
 */
namespace SelneNo.FileFormats.Emf.Emf.Records
{
    using SelneNo.FileFormats.Emf.Emf.Consts;
    using SelneNo.FileFormats.Emf.Emf.Objects;

    [Configuration(FormatKind.Fields)]
    public class EmfMetafileHeaderExtension1 : EmfMetafileHeader
    {
        /// <summary>
        /// This initializer runs before any constructor body, so an instance built from a plain
        /// EmfMetafileHeader still has a non-null extension object.
        /// </summary>
        [Serialized]
        private EmfHeaderExtension1 emfHeaderExtension1 = new EmfHeaderExtension1();

        [Serialized]
        private byte[] emfPixelFormatBuffer;

        /// <summary>
        /// This constructor is for serialization purposes only.
        /// </summary>
        [DefaultConstructor]
        internal EmfMetafileHeaderExtension1()
        {
        }

        public EmfMetafileHeaderExtension1(EmfMetafileHeader header) : base(header)
        {
        }

        public EmfMetafileHeaderExtension1(EmfMetafileHeaderExtension1 header) : base(header)
        {
            this.EmfHeaderExtension1 = header.emfHeaderExtension1;
            this.EmfPixelFormatBuffer = header.EmfPixelFormatBuffer;
        }

        public EmfHeaderExtension1 EmfHeaderExtension1
        {
            get { return this.emfHeaderExtension1; }
            set { this.emfHeaderExtension1 = value; }
        }

        public byte[] EmfPixelFormatBuffer
        {
            get { return this.emfPixelFormatBuffer; }
            set { this.emfPixelFormatBuffer = value; }
        }
    }
}
