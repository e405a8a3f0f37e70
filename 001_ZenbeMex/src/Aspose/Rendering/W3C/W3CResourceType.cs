namespace Aspose.Rendering.W3C
{
    /// <summary>
    /// Indicates the resource type to be controlled.
    /// </summary>
    internal enum W3CResourceType
    {
        /// <summary>
        /// Value 0 and thus the default; later members are numbered by position, so reordering
        /// changes their values.
        /// </summary>
        Image,
        Font,
        Text,
        /// <summary>
        /// SVG resource
        /// </summary>
        Svg,
        /// <summary>
        /// CSS Clip
        /// </summary>
        Clip,
        /// <summary>
        /// CSS Gradient
        /// </summary>
        Gradient,
        /// <summary>
        /// CSS Texture
        /// </summary>
        Texture,
        /// <summary>
        /// CSS Hatch
        /// </summary>
        Hatch,
    }
}
