namespace Aspose.PSD.FileFormats.Psd.Layers.LayerResources
{
    /// <summary>
    /// Represents knockout resource.
    /// </summary>
    public class KnkoResource : BooleanResource
    {
        /// <summary>
        /// Specifies the KnkoResource key.
        /// </summary>
        public const int TypeToolKey = 1802398575;

        /// <summary>
        /// Initialize knockout resource.
        /// </summary>
        /// <param name="knockout">knockout resource value</param>
        public KnkoResource(bool knockout) : base(TypeToolKey, knockout)
        {
        }

        /// <summary>
        /// Initialize knockout resource from a byte array.
        /// </summary>
        /// <param name="data">byte array data</param>
        public KnkoResource(byte[] data) : base(TypeToolKey, data)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="KnkoResource"/> class.
        /// </summary>
        public KnkoResource() : this(false)
        {
        }

        /// <summary>
        /// knockout property of the resource
        /// </summary>
        public bool Knockout
        {
            // Knockout is the inherited Value under another name, so both always read the same.
            // The parameterless constructor starts it as false, and the byte[] constructor lets
            // the base parse it.
            get { return Value; }
            set { Value = value; }
        }
    }
}
