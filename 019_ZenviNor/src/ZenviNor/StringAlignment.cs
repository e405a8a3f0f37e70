using System.Runtime.InteropServices;

namespace ZenviNor
{
    /// <summary>
    /// Specifies the alignment of a text string.
    /// </summary>
    [ComVisible(false)]
    public enum StringAlignment
    {
        /// <summary>
        /// Specifies the text be aligned toward the origin of the bounding rectangle.
        /// </summary>
        Near,
        /// <summary>
        /// Specifies the text be aligned in the center of the bounding rectangle.
        /// </summary>
        Center,
        /// <summary>
        /// Specifies the text be aligned away from the origin of the bounding rectangle.
        /// </summary>
        Far
    }
}
