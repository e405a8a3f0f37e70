/*
 * Byte enum of map projection shapes, with Inherit as the 0 default followed by Planar through
 * Sphere as 1 to 4.
 */
namespace ZenviNor.FileFormats.Cad.CadConsts
{
    [global::System.Runtime.InteropServices.ComVisible(false)]
    public enum CadMaterialMapProjection : byte
    {
        Inherit,
        Planar,
        Box,
        Cylinder,
        Sphere
    }
}
