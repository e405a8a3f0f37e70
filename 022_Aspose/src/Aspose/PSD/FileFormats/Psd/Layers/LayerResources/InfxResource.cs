namespace Aspose.PSD.FileFormats.Psd.Layers.LayerResources
{
    /// <summary>
    /// Contains Blend Interior Elements flag.
    /// </summary>
    public class InfxResource : BooleanResource
    {
        /// <summary>
        /// Specifies resource key.
        /// </summary>
        public const int TypeToolKey = 1768842872;

        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        /// <param name="blendInteriorElements">if set to <c>true</c> [blend interior elements].</param>
        public InfxResource(bool blendInteriorElements) : base(TypeToolKey, blendInteriorElements)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InfxResource"/> class.
        /// </summary>
        public InfxResource() : this(false)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InfxResource"/> class.
        /// </summary>
        /// <param name="data">Resource data (byte array).</param>
        public InfxResource(byte[] data) : base(TypeToolKey, data)
        {
        }

        /// <summary>
        /// If set indicate that interior elements should be blend in the same way that the layer is blendened with layers below. 
        /// That is, the interior elements 'punch' through holes in the effect. If clear, the layer will be treated in the normal way 
        /// with transparent interior elements not 'punching' through the layer.
        /// </summary>
        public bool BlendInteriorElements
        {
            // The flag lives in the inherited Value, so BlendInteriorElements and Value always
            // agree. The parameterless constructor starts it as false, and the byte[] constructor
            // leaves it to the base to read from data.
            get { return this.Value; }
            set { this.Value = value; }
        }
    }
}
