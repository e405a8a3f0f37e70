using System.Runtime.InteropServices;

namespace ZenviNor.ImageOptions
{
    /// <summary>
    /// Represents GLTF-specific options
    /// </summary>
    [ComVisible(false)]
    public class GltfOptions : GlbGltfOptionsBase
    {
        /// <summary>
        /// Gets the file format.
        /// </summary>
        /// <value>The file format of the image.</value>
        public override FileFormat TargetFormat => FileFormat.GLTF;
    }
}
