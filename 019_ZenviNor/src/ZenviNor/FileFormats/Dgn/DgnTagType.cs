using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Dgn
{
    /// <summary>
    /// The types of tag values.
    /// </summary>
    [ComVisible(false)]
    public enum DgnTagType
    {
        /// <summary>
        /// The string tag
        /// </summary>
        TagString = 0x01,
        /// <summary>
        /// The integer tag
        /// </summary>
        TagInteger = 0x03,
        /// <summary>
        /// The float tag
        /// </summary>
        TagFloat = 0x04
    }
}
