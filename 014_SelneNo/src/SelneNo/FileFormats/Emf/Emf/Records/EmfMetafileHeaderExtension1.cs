using SelneNo.FileFormats.Emf.Emf.Objects;
using SelneNo.Sources;
using Newtonsoft.Json;

#pragma warning disable CS1591
namespace SelneNo.FileFormats.Emf.Emf.Records
{
    /// <summary>
    /// The EmfMetafileHeader Extension 1 record specifies a logical first extension of the EMF header record.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class EmfMetafileHeaderExtension1 : EmfMetafileHeader
    {
        /// <summary>
        /// Starts as a new object, so instances built by the parameterless constructor or upgraded
        /// from a plain EmfMetafileHeader get this default rather than null.
        /// </summary>
        [JsonProperty]
        private EmfHeaderExtension1 emfHeaderExtension1 = new EmfHeaderExtension1();
        /// <summary>
        /// Left null unless assigned. Unlike the extension object, no default is created.
        /// </summary>
        [JsonProperty]
        private byte[] emfPixelFormatBuffer;

        /// <summary>
        /// Initializes a new instance of the <see cref="EmfMetafileHeaderExtension1"/> class.
        /// </summary>
        [JsonConstructor]
        internal EmfMetafileHeaderExtension1()
        {
        }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="EmfMetafileHeaderExtension1"/> class.
        /// </summary>
        /// <param name="header">The header.</param>
        public EmfMetafileHeaderExtension1(EmfMetafileHeader header)
            : base(header)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EmfMetafileHeaderExtension1"/> class.
        /// </summary>
        /// <param name="header">The header.</param>
        public EmfMetafileHeaderExtension1(EmfMetafileHeaderExtension1 header)
            : base(header)
        {
            // Reads the source's private field directly. The property getter returns the same
            // value, so either could be used.
            this.EmfHeaderExtension1 = header.emfHeaderExtension1;
            // The array is assigned by reference, so both headers share the same pixel format
            // bytes.
            this.EmfPixelFormatBuffer = header.EmfPixelFormatBuffer;
        }

        /// <summary>
        /// Gets EMF header extension record object.
        /// </summary>
        /// <remarks>The EMF header extension record object, which includes reference devise parameters, e.g width and resolution.</remarks>
        public EmfHeaderExtension1 EmfHeaderExtension1
        {
            get
            {
                return this.emfHeaderExtension1;
            }
            set
            {
                this.emfHeaderExtension1 = value;
            }
        }

        /// <summary>
        /// Gets pixel format raw bytes. 
        /// </summary>
        /// <remarks> The raw bytes of PixelFormatID object.</remarks>
        public byte[] EmfPixelFormatBuffer
        {
            get
            {
                return emfPixelFormatBuffer;
            }
            set
            {
                emfPixelFormatBuffer = value;
            }
        }
    }
}
