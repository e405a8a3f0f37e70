namespace ZenviNor.FileFormats.Cad.CadConsts
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// AutoCAD dimension types enumeration.
    /// </summary>
    [ComVisible(false)]
    public enum CadDimensionType
    {
        /// <summary>
        /// Rotated
        /// </summary>
        Rotated = 0,
        /// <summary>
        /// Aligned
        /// </summary>
        Aligned = 1,
        /// <summary>
        /// Angular
        /// </summary>
        Angular = 2,
        /// <summary>
        /// Diameter
        /// </summary>
        Diameter = 3,
        /// <summary>
        /// Radius
        /// </summary>
        Radius = 4,
        /// <summary>
        /// Angular 3 Point
        /// </summary>
        Angular3Point = 5,
        /// <summary>
        /// Ordinate
        /// </summary>
        Ordinate = 6,
        /// <summary>
        /// Block
        /// </summary>
        Block = 32,
    }
}
