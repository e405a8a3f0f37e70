namespace Aspose.PSD.FileFormats.Psd.Layers.LayerResources
{
    /// <summary>
    /// Resource that represents vector path data.
    /// </summary>
    public class VsmsResource : VectorPathDataResource
    {
        /// <summary>
        /// Key passed to the base class by both constructors, so every instance of this resource
        /// carries the same key.
        /// </summary>
        public const int TypeToolKey = 1987276147;

        public VsmsResource(byte[] data) : base(TypeToolKey, data)
        {
        }

        public VsmsResource() : base(TypeToolKey)
        {
        }        
    }
}
