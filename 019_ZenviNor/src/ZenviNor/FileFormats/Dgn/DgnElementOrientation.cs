using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Dgn
{
    /// <summary>
    /// The orientation of specific element.
    /// </summary>
    [ComVisible(false)]
    public enum DgnElementOrientation
    {
        /// <summary>
        /// The design
        /// </summary>
        OnDesign = 0x00,
        /// <summary>
        /// The screen
        /// </summary>
        OnScreen = 0x01
    }
}
