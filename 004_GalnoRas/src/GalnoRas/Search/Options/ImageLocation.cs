using System.Runtime.InteropServices;

namespace GalnoRas.Search.Options
{
    /// <summary>
    /// Specifies if images should be extracted to separate files, placed inside specified container item or embedded into extracted content.
    /// </summary>
    [ComVisible(false)]
    public enum ImageLocation
    {
        /// <summary>
        /// Store the images outside the document.
        /// </summary>
        Separate,

        /// <summary>
        /// Embed images into content.
        /// </summary>
        Embedded,

        /// <summary>
        /// Save images inside a container item.
        /// </summary>
        ContainerItem
    }
}
