/*
 * Shared abstract base for the GLB and GLTF option classes; it reports compact output while each
 * subclass names its target format.
 */
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.CAD;
using ZenviNor.FileFormats.Gltf;

namespace ZenviNor.ImageOptions
{
    /// <summary>
    /// Represents GLB or GLTF-specific options
    /// </summary>
    [ComVisible(false)]
    public abstract class GlbGltfOptionsBase : ImageOptionsBase
    {
        /// <summary>
        /// Overridden once here so both GLB and GLTF options inherit it.
        /// </summary>
        internal override bool IsCompactOutput()
        {
            return true;
        }
    }
}
