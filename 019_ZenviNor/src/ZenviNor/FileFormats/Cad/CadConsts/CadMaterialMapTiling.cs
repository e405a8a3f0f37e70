/*
 * Byte enum of map tiling modes with explicit values 0 to 4; Inherit is the 0 default.
 */
namespace ZenviNor.FileFormats.Cad.CadConsts
{
    [global::System.Runtime.InteropServices.ComVisible(false)]
    public enum CadMaterialMapTiling : byte
    {
        Inherit = 0,
        Tile = 1,
        Crop = 2,
        Clamp = 3,
        Mirror = 4
    }
}
