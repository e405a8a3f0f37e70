namespace Aspose.PSD.FileFormats.Psd.Layers.LayerResources
{
    /// <summary>
    /// Represents fill layer resource type.
    /// </summary>
    public abstract class FillLayerResource : LayerResource
    {
        /// <summary>
        /// Passes the key and version straight to LayerResource.
        /// </summary>
        protected FillLayerResource(int resourceKey, int psdVersion)
            : base(resourceKey, psdVersion)
        {
        }
    }
}
