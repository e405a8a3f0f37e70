using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Dgn
{
    /// <summary>
    /// The types of 3D elements.
    /// </summary>
    [ComVisible(false)]
    public enum DgnSurface3DType
    {
        /// <summary>
        /// The surface
        /// </summary>
        Surface = 0x00,
        /// <summary>
        /// The solid
        /// </summary>
        Solid = 0x01
    }
}
