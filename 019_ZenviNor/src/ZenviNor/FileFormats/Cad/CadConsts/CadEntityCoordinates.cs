/*
 * Coordinate codes whose numeric value equals the number in each member name: Cad10 through Cad18,
 * then Cad210.
 */
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Cad.CadConsts
{
    /// <summary>
    /// AutoCAD coordinates enumeration.
    /// </summary>
    [ComVisible(false)]
    public enum CadEntityCoordinates
    {
        /// <summary>
        /// X coordinate.
        /// </summary>
        Cad10 = 10,
        Cad11 = 11,
        Cad12 = 12,
        Cad13 = 13,
        Cad14 = 14,
        Cad15 = 15,
        Cad16 = 16,
        Cad17 = 17,
        Cad18 = 18,
        /// <summary>
        /// Jumps from 18 to 210, so 19 to 209 have no member.
        /// </summary>
        Cad210 = 210,
    }
}
