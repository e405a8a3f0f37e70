using System.Drawing;

namespace SelneNo.ImageOptions
{
    /// <summary>
    /// Represents options of Metafile rasterization. Implements the <see cref="SelneNo.ImageOptions.VectorRasterizationOptions" />
    /// </summary>
    public abstract class MetafileRasterizationOptions : VectorRasterizationOptions
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SelneNo.ImageOptions.MetafileRasterizationOptions"/> class.
        /// </summary>
        public MetafileRasterizationOptions()
        {
            // Metafile rasterization paints on white by default; a caller may override
            // BackgroundColor after construction.
            BackgroundColor = Color.White;
        }
    }
}
