using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Cad.CadConsts
{
    /// <summary>
    /// CAD hatch boundary type.
    /// </summary>
    [ComVisible(false)]
    public enum CadHatchBoundaryType : short
    {
        /// <summary>
        /// The boundary type is line.
        /// Indicates edge types (1 being line).
        /// </summary>
        Line = 1,
        /// <summary>
        /// The boundary type is circle.
        /// Indicates edge types (2 being circle).
        /// </summary>
        Circle = 2,
        /// <summary>
        /// The boundary type is ellipse.
        /// Indicates edge types (3 being ellipse).
        /// </summary>
        Ellipse = 3,
        /// <summary>
        /// The boundary type is spline.
        /// Indicates edge types (4 being spline).
        /// </summary>
        Spline = 4
    }
}
