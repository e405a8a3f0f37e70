namespace Aspose.PSD.FileFormats.Psd.Layers.LayerResources
{
    /// <summary>
    /// Represents ImfxResource.
    /// </summary>
    public sealed class ImfxResource : BaseFxResource
    {
        /// <summary>
        /// Specifies the ImfxResource key.
        /// </summary>
        public const int TypeToolKey = 1819108984;

        /// <summary>
        /// Initializes a new instance of the <see cref="ImfxResource"/> class.
        /// </summary>
        public ImfxResource() : base(TypeToolKey)
        {
        }

        /// <summary>
        /// Creates an instance of <see cref="ImfxResource"/>.
        /// </summary>
        /// <returns>Returns an <see cref="ImfxResource"/> instance.</returns>
        internal static ImfxResource CreateWithFlag()
        {
            var imfxResource = new ImfxResource();
            // This passes true to AddEffectStructures, while IfxsResource.CreateDefault passes
            // false. Apart from the key, that flag is the only difference between the two
            // factories.
            BaseFxResource.AddEffectStructures(imfxResource, true);

            return imfxResource;
        }
    }
}
