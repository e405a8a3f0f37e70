namespace Aspose.PSD.FileFormats.Psd.Layers.LayerResources
{
    /// <summary>
    /// Represents IfxsResource.
    /// </summary>
    public sealed class IfxsResource : BaseFxResource
    {
        /// <summary>
        /// Specifies the IfxsResource key.
        /// </summary>
        public const int TypeToolKey = 1818654835;

        /// <summary>
        /// Initializes a new instance of the <see cref="IfxsResource"/> class.
        /// </summary>
        public IfxsResource() : base(TypeToolKey)
        {
        }

        /// <summary>
        /// Creates an instance of <see cref="IfxsResource"/>.
        /// </summary>
        /// <returns>Returns an <see cref="IfxsResource"/> instance.</returns>
        internal static IfxsResource CreateDefault()
        {
            // This passes false to AddEffectStructures, while ImfxResource.CreateWithFlag passes
            // true. Apart from the key, that flag is the only difference between the two
            // factories.
            var ifxsResource = new IfxsResource();
            BaseFxResource.AddEffectStructures(ifxsResource, false);
            
            return ifxsResource;
        }
    }
}
