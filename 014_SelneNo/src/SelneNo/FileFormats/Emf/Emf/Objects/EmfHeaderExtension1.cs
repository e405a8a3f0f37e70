namespace SelneNo.FileFormats.Emf.Emf.Objects
{
    using Newtonsoft.Json;

    /// <summary>
    /// The EMHHEADER header information provides pixel-format information for OpenGL renderers
    /// </summary>
    [JsonObject(memberSerialization: Newtonsoft.Json.MemberSerialization.OptIn)]
    public sealed class EmfHeaderExtension1
        : EmfHeaderObject
    {
        /// <summary>
        /// specifies the size of a PIXELFORMATDESCRIPTOR structure
        /// </summary>
        [JsonProperty]
        private int cbPixelFormat; // DWORD

        /// <summary>
        /// specifies the offset to a PIXELFORMATDESCRIPTOR structure
        /// </summary>
        [JsonProperty]
        private int offPixelFormat; // DWORD

        /// <summary>
        /// specifies whether the EMF record buffer can store images rendered by OpenGL. If bOpenGL is TRUE, one or more pixel format descriptors are stored in the buffer; otherwise, no pixel format descriptors are stored in the buffer.
        /// </summary>
        [JsonProperty]
        private int bOpenGL; // BOOL

        /// <summary>
        /// Gets or sets <see cref="int"/>, size of a PIXELFORMATDESCID structure.
        /// </summary>
        public int CbPixelFormat
        {
            // The class opts in and only the private fields carry [JsonProperty], so JSON keys
            // come from the field names. Renaming a field changes the serialized form; renaming a
            // property does not.
            get
            {
                return this.cbPixelFormat;
            }

            set
            {
                this.cbPixelFormat = value;
            }
        }

        /// <summary>
        /// Gets or sets <see cref="int"/>, offset to a PIXELFORMATDESCRIPTOR structure.
        /// </summary>
        public int OffPixelFormat
        {
            get
            {
                return this.offPixelFormat;
            }

            set
            {
                this.offPixelFormat = value;
            }
        }

        /// <summary>
        /// Gets or sets <see cref="int"/>, whether the EMF record buffer can store images rendered by OpenGL.
        /// </summary>
        public int BOpenGl
        {
            get
            {
                return this.bOpenGL;
            }

            set
            {
                // bOpenGL is kept as the raw 32-bit BOOL rather than bool, so values other than 0
                // and 1 survive unchanged.
                this.bOpenGL = value;
            }
        }
    }
}
