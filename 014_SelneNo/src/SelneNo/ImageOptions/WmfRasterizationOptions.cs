/*
 * Adds a WMF render mode, starting as WmfRecordsOnly, to the metafile rasterization options and
 * carries it over when options are copied.
 */
namespace SelneNo.ImageOptions
{
    /// <summary>
    /// Options for WMF images rasterization
    /// </summary>
    public class WmfRasterizationOptions : MetafileRasterizationOptions
    {
        private SelneNo.FileFormats.Wmf.WmfRenderMode renderMode;

        public WmfRasterizationOptions()
            : base()
        {
            RenderMode = SelneNo.FileFormats.Wmf.WmfRenderMode.WmfRecordsOnly;
        }

        public SelneNo.FileFormats.Wmf.WmfRenderMode RenderMode
        {
            get { return renderMode; }
            set { renderMode = value; }
        }

        public override void CopyTo(VectorRasterizationOptions vectorRasterizationOptions)
        {
            // The render mode is copied only when the target is a WmfRasterizationOptions; any
            // other target still receives the base settings.
            WmfRasterizationOptions rasterizationOptions = vectorRasterizationOptions as WmfRasterizationOptions;
            if (rasterizationOptions != null)
            {
                rasterizationOptions.RenderMode = RenderMode;
            }

            base.CopyTo(vectorRasterizationOptions);
        }
    }
}
